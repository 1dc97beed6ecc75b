/*
 * Compares the entered email and password with the configured values by exact string match. A
 * match advances the objective; a mismatch clears the password field and shows a failure message
 * for 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComputerLabLogin : MonoBehaviour
{
    public GameObject loginFailedMessage;
    public InputField email;
    public InputField password;
    public string emailId;
    public string pass;

    // Use this for initialization
    void Start ()
    {
		
	}

    public void Login()
    {
        if(email.text == emailId && password.text == pass)
        {
            ObjectivesManager.instance.ObjectiveUpdater();
        }
        else
        {
            password.text = string.Empty;
            loginFailedMessage.SetActive(true);
            Invoke("DisableLoginFailedMessage", 3);
        }
    }

    void DisableLoginFailedMessage()
    {
        loginFailedMessage.SetActive(false);
    }
}
