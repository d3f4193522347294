/*
 * Signs the local user in through Unity's Social API when the scene starts. On success it stores
 * the user's id and name in static fields and loads the menu scene. Because the fields are static,
 * they outlive the scene change, and the menu scene reads userNameCloud every frame to show the
 * name.
 */
using Firebase.Extensions;
using Firebase.Firestore;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class gplayAuth : MonoBehaviour
{
    //Local UI
    public TMP_Text gplayText;
    public TMP_Text firebaseStatText;
    public string AuthCode;
    public static string userID;
    bool IsConnected = false;



    //Cloud UI
    public TMP_InputField saveName;
    public TMP_InputField coins;
    public TMP_InputField item1;
    public TMP_InputField item2;
    public TMP_InputField item3;
    public TMP_Text saveStatText;
    public static string userNameCloud;
    public TMP_Text saveNameTxt;
    public TMP_Text coinsTxt;
    public TMP_Text item1Txt;
    public TMP_Text item2Txt;
    public TMP_Text item3Txt;

    /// <summary>
    /// Signs in with the platform's account; on success the menu opens, on failure the scene stays.
    /// </summary>
    void Start()
    {
        Social.localUser.Authenticate(success =>
        {
            if (!success)
            {
                gplayText.text = "Sign-in failed";
                return;
            }
            // Set before LoadScene because this component goes away with its scene while the
            // static fields stay.
            userID = Social.localUser.id;
            userNameCloud = Social.localUser.userName;
            IsConnected = true;
            gplayText.text = "Signed in as " + userNameCloud;
            SceneManager.LoadScene("MenuScene");
        });
    }
}
