/*
 * Filters a fixed list of entries by the input field's text and shows the matches as dropdown
 * options. SearchBox adds matching entries to temp and then fills and opens the dropdown from it.
 * OnChanged empties both temp and the options, so matches pile up across searches until it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dropdownScript : MonoBehaviour {

	public Dropdown dropDown;
	public InputField countryInputfield;
	public int activeLength1, activeLength2;
	public List<string> countryList = new List<string>();
	public List<string> temp = new List<string>();
	
	// Use this for initialization
	void Start () {
		countryList.Add ("A");
		countryList.Add ("AAB");
		countryList.Add ("AAAC");
		countryList.Add ("AAAAD");
		countryList.Add ("AAAAAEF");
		
		temp.Clear ();
		dropDown.ClearOptions ();

		dropDown.Hide ();
	}
	
	public void OnChanged()
	{
		string searchText = countryInputfield.text;
		if(searchText == string.Empty)
		{
			temp.Clear ();
			dropDown.ClearOptions ();
		}
		temp.Clear ();
		dropDown.ClearOptions ();
	}
	
	public void SearchBox ()
	{
		dropDown.ClearOptions ();

		string userContent = countryInputfield.text;

            foreach (string country in countryList)
            {
                // Contains is case-sensitive and matches anywhere, so typing "AB" matches "AAB".
                // An empty input matches every entry.
                if (country.Contains(userContent))
                {
					Debug.Log("Search is :" + country + "substring is : " + country.Substring(0, userContent.Length));
					
					// Entries already in temp are skipped, so repeated searches without OnChanged
					// add no duplicates.
					if(!temp.Contains(country))
                    {
                        Debug.Log("List does not Contains " + userContent + "  So added successfully");
						temp.Add (country);
                    }
                    else
                    {
                        Debug.Log("List  contain the substring so didn;t added");
                    }
                }
                
            }
		
            
            dropDown.AddOptions(temp);
            dropDown.Show();

            dropDown.RefreshShownValue();
			// Requires an object named Blocker with a Canvas once the dropdown is shown; its
			// sorting order is set to -2.
			GameObject.Find("Blocker").GetComponent<Canvas>().sortingOrder = -2;

	}
}
