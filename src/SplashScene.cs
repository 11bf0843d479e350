using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        LevelSelection.startDialog();
        StartCoroutine(lateStart());
    }

    IEnumerator lateStart()
    {
        // The splash stays for 3 s, then MainMenu loads.
        yield return new WaitForSeconds(3f);
        Application.LoadLevel("MainMenu");
    }
}
