/*
 * Forwards one configured command to the Player singleton. Play compares ActionName against each
 * azione value in turn and calls the matching Player method, so Player.Instance must exist before
 * Play runs.
 */
using UnityEngine;

public class Action : MonoBehaviour
{
    public azione ActionName;


    /// <summary>
    /// A value that matches none of the eight tested cases does nothing.
    /// </summary>
    public void Play()
    {
        if (ActionName == azione.ChangeGravity)
        {
            Player.Instance.ChangeGravity();
        }
        else if (ActionName == azione.ChangeMusic)
        {
            Player.Instance.ChangeMusic();
        }
        else if (ActionName == azione.Crouch)
        {
            Player.Instance.Crouch();
        }
        else if (ActionName == azione.Hit)
        {
            Player.Instance.Hit();
        }
        else if (ActionName == azione.Jump)
        {
            Player.Instance.Jump();
        }
        else if (ActionName == azione.Move)
        {
            Player.Instance.Move();
        }
        else if (ActionName == azione.Shoot)
        {
            Player.Instance.Shoot();
        }
        else if (ActionName == azione.Stop)
        {
            Player.Instance.Stop();
        }
    }
}
