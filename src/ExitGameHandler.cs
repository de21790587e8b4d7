/*
 * Quits the running application through Application.Quit when ExitGame is called.
 */
using UnityEngine;

public class ExitGameHandler : MonoBehaviour {
    public void ExitGame() {
        Application.Quit();
    }
}
