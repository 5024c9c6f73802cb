/*
 * Fills a list with leaderboard rows for today or yesterday. Each row is a clone of an inactive
 * template row, filled from parallel name, points and money lists on
 * WebCall.Instance._WVinterfaceInstance. Enabling the object clears today's lists, requests
 * today's board, requests yesterday's only if none is cached, then draws today's rows with only
 * the Yesterday tab clickable. The Today and Yesterday handlers reuse cached lists when they hold
 * entries and otherwise fetch through WebCall, drawing in the completion callback. Redraws destroy
 * the active children under the template's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour
{

    [SerializeField]
    public Image SoundImg;

    [SerializeField]
    public Sprite soundON;

    [SerializeField]
    public Sprite soundOFF;

    /// <summary>
    /// Rows are clones of this object, set active under its parent. Clearing destroys only active
    /// children, so keeping this template inactive keeps it out of every clear.
    /// </summary>
    public GameObject _PlayerDetail;

    /// <summary>
    /// Both tab objects must carry a Button. The selected tab is made non-interactable and scaled
    /// to 1.1, which is 10% larger than the other tab at scale 1.
    /// </summary>
    public GameObject _Today;
    public GameObject _Yesterday;

    public GameObject _Content;

    public Text _HeaderMessage;

    public Text _LoadingText;

    // Use this for initialization
    void Start()
    {
    }

    public void Audio()
    {

    }

    /// <summary>
    /// Redraws today's rows from the cached lists with no request of its own and selects the Today
    /// tab. The callback it reuses also starts a background fetch of yesterday's board.
    /// </summary>
    public void TodaysStoredData()
    {
        GetLeaderBoardTodayCallBack("TRUE");

        _Today.GetComponent<Button>().interactable = false;
        _Yesterday.GetComponent<Button>().interactable = true;

        _Today.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        _Yesterday.transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Hides the list and shows the loading text. It then draws today's board from the cache when
    /// PlayerName has entries, or requests it with GetLeaderBoardTodayCallBack as the completion.
    /// </summary>
    public void Today()
    {

        _Content.SetActive(false);
        _LoadingText.gameObject.SetActive(true);

        _HeaderMessage.text = string.Empty;

        _Today.GetComponent<Button>().interactable = false;
        _Yesterday.GetComponent<Button>().interactable = true;

        _Today.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        _Yesterday.transform.localScale = Vector3.one;

        if (WebCall.Instance._WVinterfaceInstance.PlayerName.Count != 0)
        {
            GetLeaderBoardTodayCallBack("TRUE");

        }
        else
        {
            // PlayerName is already empty here. Points and Money are emptied too so all three
            // refill in step, because rows index all three lists by the same position.
            WebCall.Instance._WVinterfaceInstance.PlayerName.Clear();
            WebCall.Instance._WVinterfaceInstance.Points.Clear();
            WebCall.Instance._WVinterfaceInstance.Money.Clear();
            WebCall.Instance.GetTodayLeaderBoard(GetLeaderBoardTodayCallBack);
        }

    }

    /// <summary>
    /// Mirror of Today for yesterday's board. The cache test here uses PrevPlayerName, while
    /// GetPrevLeaderBoardData tests PrevMoney.
    /// </summary>
    public void Yesterday()
    {

        Debug.Log("Yesterdays Button Clicked");

        _Content.SetActive(false);
        _LoadingText.gameObject.SetActive(true);

        _HeaderMessage.text = string.Empty;

        _Today.GetComponent<Button>().interactable = true;
        _Yesterday.GetComponent<Button>().interactable = false;

        _Yesterday.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        _Today.transform.localScale = Vector3.one;

        if (WebCall.Instance._WVinterfaceInstance.PrevPlayerName.Count != 0)
        {
            GetYesterdayLeaderBoardCallBack("TRUE");

        }
        else
        {
            WebCall.Instance._WVinterfaceInstance.PrevPlayerName.Clear();
            WebCall.Instance._WVinterfaceInstance.PrevPoints.Clear();
            WebCall.Instance._WVinterfaceInstance.PrevMoney.Clear();
            WebCall.Instance.GetYesterdayLeaderBoard(GetYesterdayLeaderBoardCallBack);
        }

    }

    void OnEnable()
    {
       // Every enable drops today's cached lists and refetches them; yesterday's lists are kept
       // and reused if filled.
       GetLeaderBoardData();
    }

    /// <summary>
    /// Completion for today's request. strResult is never read, which lets cached paths call it
    /// directly with "TRUE".
    /// </summary>
    void GetLeaderBoardTodayCallBack(string strResult)
    {
        _Content.SetActive(true);
        _LoadingText.gameObject.SetActive(false);

        Transform _LeaderBoardList = _PlayerDetail.transform.parent;
        _HeaderMessage.text = "Final winners will be displayed at 12 a.m";

         // Destroy takes effect at the end of the frame, so childCount and child indexes stay
         // fixed during this loop and every old active row is reached. The old rows remain in the
         // hierarchy beside the new ones until the frame ends.
         for (int i = 0; i < _LeaderBoardList.childCount; i++)
         {
             if (_LeaderBoardList.GetChild(i).gameObject.activeSelf)
             {
                 Destroy(_LeaderBoardList.GetChild(i).gameObject);
             }
         }

        // Row count follows Money; PlayerName and Points are read at the same index, so they must
        // hold at least as many entries. Ranks are 1-based: entry i = 2 shows "3".
        for (int i = 0; i < WebCall.Instance._WVinterfaceInstance.Money.Count; i++)
        {
            GameObject playerRow = Instantiate(_PlayerDetail);
            playerRow.SetActive(true);
            // SetParent keeps world scale by adjusting local scale under a scaled parent, so local
            // scale is reset to 1 afterwards.
            playerRow.transform.SetParent(_PlayerDetail.transform.parent);
            playerRow.transform.localScale = Vector3.one;

            playerRow.GetComponent<PlayerDetail>()._Rank.text = string.Empty + (i + 1);
            playerRow.GetComponent<PlayerDetail>()._PlayerName.text = WebCall.Instance._WVinterfaceInstance.PlayerName[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerScore.text = WebCall.Instance._WVinterfaceInstance.Points[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerCash.text = WebCall.Instance._WVinterfaceInstance.Money[i].ToString();
        }

        // Fetches yesterday's board with an empty callback, which fills the Prev lists for a later
        // Yesterday click without drawing anything now.
        WebCall.Instance.GetYesterdayLeaderBoard(LeaderBoardPreFetchResponse);
    }

    /// <summary>
    /// Completion for yesterday's request. It ignores its argument, clears the rows, rebuilds them
    /// from the Prev lists and puts PrevDate in the header.
    /// </summary>
    void GetYesterdayLeaderBoardCallBack(string strResult)
    {
        _Content.SetActive(true);
        _LoadingText.gameObject.SetActive(false);

        Transform _LeaderBoardList = _PlayerDetail.transform.parent;
        _HeaderMessage.text = "Final winners of " + WebCall.Instance._WVinterfaceInstance.PrevDate;

         for (int i = 0; i < _LeaderBoardList.childCount; i++)
         {
             if (_LeaderBoardList.GetChild(i).gameObject.activeSelf)
             {
                 Destroy(_LeaderBoardList.GetChild(i).gameObject);
             }
         }

        for (int i = 0; i < WebCall.Instance._WVinterfaceInstance.PrevMoney.Count; i++)
        {
            GameObject playerRow = Instantiate(_PlayerDetail);
            playerRow.SetActive(true);
            playerRow.transform.SetParent(_PlayerDetail.transform.parent);
            playerRow.transform.localScale = Vector3.one;

            playerRow.GetComponent<PlayerDetail>()._Rank.text = string.Empty + (i + 1);
            playerRow.GetComponent<PlayerDetail>()._PlayerName.text = WebCall.Instance._WVinterfaceInstance.PrevPlayerName[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerScore.text = WebCall.Instance._WVinterfaceInstance.PrevPoints[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerCash.text = WebCall.Instance._WVinterfaceInstance.PrevMoney[i].ToString();
        }
    }

    void LeaderBoardPreFetchResponse(string pStr)
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    #region Platform SDk Functions

    /// <summary>
    /// First step of the enable chain: today request, GetLeaderBoardDataResponse,
    /// GetPrevLeaderBoardData, a yesterday request only if PrevMoney is empty,
    /// GetPrevLeaderBoardDataResponse, then AssignLeaderBoardData. Both tabs stay disabled until
    /// the last step, so neither can be clicked mid-chain.
    /// </summary>
    void GetLeaderBoardData()
    {
        // Removes the head of all three today lists together until PlayerName is empty, keeping
        // them aligned. Points and Money must be at least as long as PlayerName, or RemoveAt
        // throws.
        while (WebCall.Instance._WVinterfaceInstance.PlayerName.Count > 0)
        {
            WebCall.Instance._WVinterfaceInstance.PlayerName.RemoveAt(0);
            WebCall.Instance._WVinterfaceInstance.Points.RemoveAt(0);
            WebCall.Instance._WVinterfaceInstance.Money.RemoveAt(0);
        }
        ClearLeaderBoard();

        _Today.GetComponent<Button>().interactable = false;
        _Yesterday.GetComponent<Button>().interactable = false;

        _LoadingText.gameObject.SetActive(true);

        _HeaderMessage.text = string.Empty;
        Debug.Log("GetLeaderBoardData");
        WebCall.Instance.GetTodayLeaderBoard(GetLeaderBoardDataResponse);
    }

    /// <summary>
    /// pStr is ignored; rows are later read from the lists on the shared instance.
    /// </summary>
    void GetLeaderBoardDataResponse(string pStr)
    {
        Debug.Log("GetLeaderBoardDataResponse");
        GetPrevLeaderBoardData();
    }

    /// <summary>
    /// Also blanks the header. Callers that draw afterwards set the header again.
    /// </summary>
    void ClearLeaderBoard()
    {
        Debug.Log("ClearLeaderBoard");
        _HeaderMessage.text = string.Empty;
        Transform _LeaderBoardList = _PlayerDetail.transform.parent;
        for (int i = 0; i < _LeaderBoardList.childCount; i++)
        {
            if (_LeaderBoardList.GetChild(i).gameObject.activeSelf)
            {
                Destroy(_LeaderBoardList.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Requests yesterday only when PrevMoney is empty; otherwise the chain continues at once with
    /// the cached lists.
    /// </summary>
    void GetPrevLeaderBoardData()
    {
        Debug.Log("GetPrevLeaderBoardData");
        if (WebCall.Instance._WVinterfaceInstance.PrevMoney.Count == 0)
        {
            WebCall.Instance.GetYesterdayLeaderBoard(GetPrevLeaderBoardDataResponse);
        }
        else
        {
            GetPrevLeaderBoardDataResponse("TRUE");
        }
    }

    /// <summary>
    /// Today stays disabled because today's rows are what gets drawn next.
    /// </summary>
    void GetPrevLeaderBoardDataResponse(string pStr)
    {
        Debug.Log("GetPrevLeaderBoardDataResponse");
        _Today.GetComponent<Button>().interactable = false;
        _Yesterday.GetComponent<Button>().interactable = true;

        _LoadingText.gameObject.SetActive(false);

        AssignLeaderBoardData();
    }

    /// <summary>
    /// Appends today's rows without clearing first, so callers must clear beforehand or the rows
    /// are added after those already shown.
    /// </summary>
    void AssignLeaderBoardData()
    {

        Debug.Log("AssignLeaderBoardData");
        _LoadingText.gameObject.SetActive(false);

        Transform _LeaderBoardList = _PlayerDetail.transform.parent;
        _HeaderMessage.text = "Final winners will be displayed at 12 a.m";

        for (int i = 0; i < WebCall.Instance._WVinterfaceInstance.Money.Count; i++)
        {
            GameObject playerRow = Instantiate(_PlayerDetail);
            playerRow.SetActive(true);
            playerRow.transform.SetParent(_PlayerDetail.transform.parent);
            playerRow.transform.localScale = Vector3.one;

            playerRow.GetComponent<PlayerDetail>()._Rank.text = string.Empty + (i + 1);
            playerRow.GetComponent<PlayerDetail>()._PlayerName.text = WebCall.Instance._WVinterfaceInstance.PlayerName[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerScore.text = WebCall.Instance._WVinterfaceInstance.Points[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerCash.text = WebCall.Instance._WVinterfaceInstance.Money[i].ToString();
        }
    }

    /// <summary>
    /// Same as AssignLeaderBoardData but reads the Prev lists and puts PrevDate in the header; it
    /// also does not clear first.
    /// </summary>
    void AssignPrevLeaderBoardData()
    {

        Debug.Log("AssignPrevLeaderBoardData");
        _LoadingText.gameObject.SetActive(false);

        Transform _LeaderBoardList = _PlayerDetail.transform.parent;
        _HeaderMessage.text = "Final winners of " + WebCall.Instance._WVinterfaceInstance.PrevDate;

        for (int i = 0; i < WebCall.Instance._WVinterfaceInstance.PrevMoney.Count; i++)
        {
            GameObject playerRow = Instantiate(_PlayerDetail);
            playerRow.SetActive(true);
            playerRow.transform.SetParent(_PlayerDetail.transform.parent);
            playerRow.transform.localScale = Vector3.one;

            playerRow.GetComponent<PlayerDetail>()._Rank.text = string.Empty + (i + 1);
            playerRow.GetComponent<PlayerDetail>()._PlayerName.text = WebCall.Instance._WVinterfaceInstance.PrevPlayerName[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerScore.text = WebCall.Instance._WVinterfaceInstance.PrevPoints[i].ToString();
            playerRow.GetComponent<PlayerDetail>()._PlayerCash.text = WebCall.Instance._WVinterfaceInstance.PrevMoney[i].ToString();
        }
    }

    /// <summary>
    /// Redraws today's board from the cache and selects Today. Unlike Today(), it never fetches or
    /// shows loading, so with empty lists only the header appears.
    /// </summary>
    public void ShowLeaderBoardData()
    {
        Debug.Log("ShowLeaderBoardData");
        ClearLeaderBoard();

        _Today.GetComponent<Button>().interactable = false;
        _Yesterday.GetComponent<Button>().interactable = true;

        _Today.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        _Yesterday.transform.localScale = Vector3.one;

        AssignLeaderBoardData();
    }

    /// <summary>
    /// Redraws yesterday's board from the cache and selects Yesterday. With empty Prev lists it
    /// shows just the header.
    /// </summary>
    public void ShowYesterdaysLeaderBoardData()
    {
        Debug.Log("ShowYesterdaysLeaderBoardData");
        ClearLeaderBoard();

        _Today.GetComponent<Button>().interactable = true;
        _Yesterday.GetComponent<Button>().interactable = false;

        _Yesterday.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        _Today.transform.localScale = Vector3.one;

        AssignPrevLeaderBoardData();
    }

    #endregion

}
