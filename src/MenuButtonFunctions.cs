using UnityEngine;
using UnityEngine.SceneManagement;


public class MenuButtonFunctions : MonoBehaviour
{
    public Scene CreditsScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Play()
    {
        // Play loads a fixed scene name, which must be in the build settings.
        SceneManager.LoadScene("RalrinixTest");
    }

    public void Credits()
    {
        // Credits must be the next scene in build order after this one.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }

    public void Menu()
    {
        SceneManager.LoadScene("Menu");
    }
}
