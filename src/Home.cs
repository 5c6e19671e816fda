using UnityEngine;
using UnityEngine.SceneManagement;


public class Home : MonoBehaviour {

    public GameObject Loading;


   public void Home_()
    {
        Loading.SetActive(true);
        // The string must match T1; renaming that method breaks this silently.
        Invoke("T1", 0.1f);

    }
    void T1()
    {
        SceneManager.LoadScene("menu");
    }
}
