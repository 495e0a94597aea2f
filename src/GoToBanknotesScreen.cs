/*
 * Loads BanknotesScreen from a button handler, or when Escape is pressed while no help view is
 * shown. DataTransferer.BackScene is not consulted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToBanknotesScreen : MonoBehaviour
{
    public void GoToBanknotesScreenOnClick()
    {
        SceneManager.LoadScene("BanknotesScreen");
    }

    // Update is called once per frame
    public void Update()
    {
        if (!AppHelpsController.IsViewHelps && Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("BanknotesScreen");
        }
    }
}
