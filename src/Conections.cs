/*
 * Unity component holding a privacy policy address and a public method.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Conections : MonoBehaviour {

    private string PrivacyPolicyURL = "https://studio.example/privacy";

    public void OpenPrivacyPolicyURL()
    {
    }
}
