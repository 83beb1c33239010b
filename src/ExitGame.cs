/*
 * Quits the running application whenever ExitThisGame is called.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public void ExitThisGame()
    {
        Application.Quit();
    }
}
