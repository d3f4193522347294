using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSceneScript : MonoBehaviour
{
    public TMP_Text usernameUI;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame, so the name appears once the sign-in callback sets the static.
        usernameUI.text = gplayAuth.userNameCloud;
    }

    /// <summary>
    /// Scene names must match scenes added to the build.
    /// </summary>
    public void LoadGameScene()
    {
        SceneManager.LoadScene("Game");
    }

    public void LogoutBacktoLogin()
    {
        SceneManager.LoadScene("GameLogin");
    }

    public void LoadCharacterCreation()
    {
        SceneManager.LoadScene("NewCharacter");
    }
}
