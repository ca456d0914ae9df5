/*
 * Connects the game to Game Jolt and keeps the best score locally. Awake finds the player's
 * Movement component, starts the API and asks the hosting page for the signed-in user, whose name
 * and token are then checked and recorded in UserVerified. SaveHighscore is called statically at
 * game end and needs Awake to have run first, because it uses the shared Movement reference.
 */
using UnityEngine;
using System.Linq;

/* 
 * This code is working in combination with the GameJolt API http://wiki.gamejolt.com/API
 * You need to download it from https://github.com/GameJolt/unity-gj-api
 * 
 * This code is for this site specific
 * and is only used for displaying the highscore of each user after the game finished.
 * 
 */


/** For getting information about the user
 *  https://templates.gamejolt.net/ge-js-object.php# **/

public class GameJolt_API_Manager : MonoBehaviour
{

    /// <summary>
    /// Set by OnVerified; SaveHighscore reads it to choose between a user score and a guest score.
    /// </summary>
    public static bool UserVerified;

    [Tooltip("The game ID of page's owner")]
    public int gameID;

    [Tooltip("Get your private key from the Developer Tools > API")]
    public string privateKey;

    [HideInInspector]
    public string userName;

    [HideInInspector]
    public string userToken;

    /// <summary>
    /// Stops the same run from being submitted twice; only Awake resets it to false.
    /// </summary>
    public static bool uploaded;


    /* Here the information from
     * https://templates.gamejolt.net/ge-js-object.php# is needed
     * 
     * We need to wite our information in the script if we use
     * the same script for multiple websites. The privateKey and gameID is site specific.
     * 
     */


    static int stored_highscore;

    /// <summary>
    /// Shared with the static SaveHighscore; stays null until Awake finds the object named
    /// PlayerParent.
    /// </summary>
    static Movement M_script = null;

    private void Awake()
    {
        uploaded = false;
        M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();

        gameID = 0;
        privateKey = "YOUR_PRIVATE_KEY";

        DontDestroyOnLoad(gameObject);
        GJAPI.Init(gameID, privateKey);
        
        GJAPIHelper.Users.GetFromWeb(OnGetFromWeb);

        stored_highscore = PlayerPrefs.GetInt("highscore");

        // Keeps the larger value, e.g. stored 120 with current 80 gives 120.
        if(M_script.highscore <= stored_highscore)
        {
            
            M_script.highscore = stored_highscore;
        }
    }
    public static void SaveHighscore()
    {
        // A score of zero is never uploaded; the score's text and its unsigned value are both
        // sent.
        if (!uploaded && M_script.score > 0)
        {
            if (UserVerified)
            {
                uploaded = true;
                GJAPI.Scores.Add(M_script.score.ToString(), (uint)M_script.score);
            }
            else
            {
                GJAPI.Scores.AddForGuest(M_script.score.ToString(), (uint)M_script.score, "Guest");
                uploaded = true;
            }
        }

        // Runs even when nothing is uploaded, so every call saves the local best score.
        PlayerPrefs.SetInt("highscore", M_script.highscore);
        PlayerPrefs.Save();
    }

    public void OnVerified(bool s)
    {
        if (s)
        {
            UserVerified = true;
        }
        else
        {
            UserVerified = false;
        }
    }


    public void OnGetFromWeb(string n, string t)
    {
        userName = n;
        userToken = t;

        // Verification runs only when both values are non-empty; otherwise UserVerified keeps its
        // current value.
        if (userToken != string.Empty && userName != string.Empty)
        {
            GJAPI.Users.Verify(userName, userToken);
            GJAPI.Users.VerifyCallback += OnVerified;
        }

    }

    //response is de string response of GameJolt
    // we then split in userName and userToken
    public void MyMethodToCall(string response)
    {

        // Expects name and token separated by a colon; only the first two pieces are used.
        string[] pieces = response.Split(':');

        userName = pieces[0];
        userToken = pieces[1];
    }

    void Update()
    {

    }


}
