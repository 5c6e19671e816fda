using UnityEngine;
using UnityEngine.SceneManagement;


public class Home : MonoBehaviour {

    public GameObject Loading;


   public void Home_()
    {
        Loading.SetActive(true);
        // The string must match LoadMenu; renaming that method breaks this silently.
        Invoke("LoadMenu", 0.1f);

    }
    void LoadMenu()
    {
        SceneManager.LoadScene("menu");
    }
}
