/*
 * A yes/no dialog: a caller yields Sequence, which shows the object and waits until Confirm or
 * Cancel is called, then reads confirmed.
 */
using UnityEngine;
using System.Collections;

public class ScreenConfirm : MonoBehaviour {

    public bool confirmed;

    private bool yes, no;

    public System.Collections.IEnumerator Sequence() 
    {
        gameObject.SetActive(true);
        yes = no = false;

        while (!yes && !no) 
            yield return true;

        // When both were pressed, yes wins.
        confirmed = yes;
        gameObject.SetActive(false);
    }

    public void Confirm ()
    {
        yes = true;
    }

    public void Cancel ()
    {
        no = true;
    }
}
