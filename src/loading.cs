/*
 * Opens the GDPR scene until result_gdpr is stored as nonzero, otherwise opens AppodealDemo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetInt("result_gdpr", 0) == 0)
        {
            SceneManager.LoadScene("GDPR");
            return;
        }

        SceneManager.LoadScene("AppodealDemo");
    }
}
