/*
 * Exposes a public method that asks the running application to quit.
 */
using UnityEngine;

public class Quitter : MonoBehaviour
{
    public void Quit() {
        Application.Quit();
    }
}
