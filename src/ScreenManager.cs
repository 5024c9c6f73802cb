/*
 * Shows and hides UI GameObjects by comparing their object names with a requested name across
 * three inspector-assigned arrays: main screens, pop-ups and pop-up buttons. Main screens and
 * buttons are exclusive, so the match is shown and every other entry is hidden. Pop-ups are opened
 * and closed one at a time, so several can be visible at once.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {

    public static ScreenManager instance;
    public GameObject[] _MainScreens;

    public GameObject[] _PopUps;

    public GameObject[] _PopUpButtons;



    void Awake()
    {
        // The last instance to run Awake becomes the static access point used by other scripts.
        instance = this;
    }


    /// <summary>
    /// Matching is exact and case-sensitive; a name that matches no screen hides every main screen.
    /// </summary>
    public void LoadScreen(string pScreenName)
    {
        for (int i = 0; i < _MainScreens.Length ; i++) {
            if (pScreenName == _MainScreens[i].name)
            {
                _MainScreens[i].SetActive(true);
            }
            else
            {
                _MainScreens[i].SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Shows up to two screens together and hides the rest; passing the same name twice behaves
    /// like the one-name overload.
    /// </summary>
    public void LoadScreen(string pScreenName,string pScreenName1)
    {
        for (int i = 0; i < _MainScreens.Length; i++)
        {
            if (pScreenName == _MainScreens[i].name || pScreenName1 == _MainScreens[i].name)
            {
                _MainScreens[i].SetActive(true);
            }
            else
            {
                _MainScreens[i].SetActive(false);
            }

        }
    }

    /// <summary>
    /// Only activates; other pop-ups keep their current state, and an unknown name changes nothing.
    /// </summary>
    public void LoadPopUp(string pScreenName)
    {
        for (int i = 0; i < _PopUps.Length; i++)
        {
            if (pScreenName == _PopUps[i].name)
            {
                _PopUps[i].SetActive(true);
            }
        }
    }

    public void ClosePopUp(string pScreenName)
    {
        for (int i = 0; i < _PopUps.Length; i++)
        {
            if (pScreenName == _PopUps[i].name)
            {
                _PopUps[i].SetActive(false);
            }
            
        }
    }

    public void CloseAllPopUp()
    {
        for (int i = 0; i < _PopUps.Length; i++)
        {
            _PopUps[i].SetActive(false);
            
        }
    }

    /// <summary>
    /// Every button whose name matches is shown, so duplicate names would all appear; all other
    /// buttons are hidden.
    /// </summary>
    public void ShowButtons(string pButtonName)
    {
        for(int i = 0; i < _PopUpButtons.Length; i++)
        {
            if(_PopUpButtons[i].name == pButtonName)
            {
                _PopUpButtons[i].SetActive(true);
            }
            else
            {
                _PopUpButtons[i].SetActive(false);
            }
        }
    }

}
