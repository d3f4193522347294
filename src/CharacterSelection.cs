/*
 * Holds the chosen character appearance as a JSON string in static state and announces each change
 * through OnCharacterChanged. On start, each preset button is wired to the CharacterDataSO at the
 * same index. The player's saved JSON is then read from the SkinData collection in Firestore, in
 * the document keyed by gplayAuth.userID. Preset picks are written back to that document, and a
 * successful read replaces the selection and fires the event.
 */
using Firebase.Extensions;
using Firebase.Firestore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelection :MonoBehaviour
{
    /// <summary>
    /// Static, so the selection outlives scene loads and can be read by other scripts such as
    /// ChangeCharacterOnSelection.
    /// </summary>
    [SerializeField] public static string selectedCharJson = "";
    public List<CharacterDataSO> predefinedCharacterJsons;
    public List<Button> predefinedCharacterButtons;

    public static Action OnCharacterChanged;

    private void Start()
    {
        for (int i = 0; i < predefinedCharacterButtons.Count; i++)
        {
            // Copies the loop index so each listener keeps its own value.
            int tempI = i;
            predefinedCharacterButtons[i].onClick.AddListener(() => { OnPredefinedCharButtonPress(tempI); });
        }

        LoadCharacterSkinCloud();
    }

    public void LoadCharacterFromString(string characterData)
    {
        selectedCharJson = characterData;
        OnCharacterChanged?.Invoke();
    }

    private void OnPredefinedCharButtonPress(int i)
    {
        // Button i reads predefinedCharacterJsons[i], so both lists must stay in the same order.
        selectedCharJson = predefinedCharacterJsons[i].jsonCharData;

        OnCharacterChanged?.Invoke();
        SaveCharacterSkinCloud();
    }
    public static void SaveCharacterSkinCloud()
    {

        FirebaseFirestore db = FirebaseFirestore.DefaultInstance;


        Dictionary<string, object> skinData = new Dictionary<string, object>();
        skinData.Add("json", selectedCharJson);

        // Overwrites the whole document with only the json field. The callback runs on the Unity
        // main thread and only logs the outcome.
        db.Collection("SkinData").Document(gplayAuth.userID).SetAsync(skinData).ContinueWithOnMainThread(task =>
        {

            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {

                Debug.Log("**** Save Completed Firestore ****");
            }
            else
            {
                Debug.Log("**** Failed to save data to firestore ****");
            }




        });





    }

    /// <summary>
    /// If no document exists or the read fails, the current selection is kept.
    /// </summary>
    private void LoadCharacterSkinCloud()
    {
        DocumentReference docRef = FirebaseFirestore.DefaultInstance.Collection("SkinData").Document(gplayAuth.userID);

        docRef.GetSnapshotAsync().ContinueWithOnMainThread(task => {
            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.LogError("**** Failed to load data from firestore **** " + task.Exception);
                return;
            }
            DocumentSnapshot snapshot = task.Result;
            // A missing document keeps the current selection and fires no event.
            if (snapshot.Exists)
            {
                LoadCharacterFromString(snapshot.GetValue<string>("json"));
            }
            else
            {
                Debug.Log("**** No previous data to load ****");
            }
        });
    }
}
