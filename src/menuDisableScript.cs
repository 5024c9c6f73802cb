/*
 * Persists across scene loads and hides the menu after every level load except the first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuDisableScript : MonoBehaviour {

public GameObject menuUI;
private bool firstTimeLoad = true;

	
		void Awake()
		{
				
		}
		void Start()
		{
				DontDestroyOnLoad(this);
		}
		void Update () {
		
	}

	public void OnLevelWasLoaded(int level)
	{
			// The first load is skipped, so the menu stays visible at startup. On later loads a
			// lost reference is found again by the name Menu.
			if (firstTimeLoad) {
					firstTimeLoad = false;						
			} else {
					if (menuUI == null) {
							menuUI = GameObject.Find ("Menu");
					}
					menuUI.SetActive (false);
			}
	}
}
