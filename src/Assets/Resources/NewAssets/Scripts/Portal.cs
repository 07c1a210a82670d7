/*
 * Teleports balls between paired portals. A ball touching an idle portal triggers DoEnter, which
 * starts TeleportObject: the ball's velocity is saved, the ball is hidden for 0.25 seconds, then
 * it is reactivated with that velocity and placed on Target through DoExit. The mode field keeps a
 * ball that appears inside the target from being sent straight back. Target must be assigned,
 * because TeleportObject uses it without a check. OnValidate gives each portal a name in the
 * editor.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class Portal : MonoBehaviour
{
  


    /// <summary>
    /// Trigger-handling state of this portal; OnTriggerExit2D resets it to None.
    /// </summary>
    PortalMode mode;
    private enum PortalMode { None, ObjectEntering, ObjectExiting };
    /// <summary>
    /// Destination portal. It must reference a Portal with an Animator, because TeleportObject
    /// triggers "Exit" on it.
    /// </summary>
    public Portal Target;
    public AudioClip portalSFX;


    [HideInInspector]
    public string PortalName;

    [HideInInspector]
    public string TargetPortalName;

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Only an idle portal accepts an entry, so a ball already being received here is ignored.
        if (mode == PortalMode.None)
        {
            DoEnter(coll.gameObject);
        }        
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        // Both busy modes return to None when an object leaves the trigger, so the portal can be
        // used again.
        if (mode == PortalMode.ObjectEntering)
        {
            mode = PortalMode.None;
        }

        if (mode == PortalMode.ObjectExiting)
        {
            mode = PortalMode.None;
        }
    }

    public void DoEnter(GameObject enteredObject)
    {
        // This repeats the guard for direct callers of DoEnter. Objects without the "Ball" tag
        // pass through untouched.
        if (mode != PortalMode.ObjectExiting)
        {
            if (enteredObject.CompareTag("Ball"))
            {
                mode = PortalMode.ObjectEntering;
                GetComponent<Animator>().SetTrigger("Enter");
                StartCoroutine(TeleportObject(enteredObject));
            }
            
        }
    }

    IEnumerator TeleportObject(GameObject obj)
    {      
        // The velocity must be read before SetActive(false), so it can be restored after the wait.
        Vector2 v = obj.GetComponent<Rigidbody2D>().velocity;     
        obj.SetActive(false);      
        // The source portal returns to idle at once, without waiting for a trigger exit.
        mode = PortalMode.None;
        Target.GetComponent<Animator>().SetTrigger("Exit");

        Singleton<GameManager>.Instance.PlayFx(portalSFX);

        yield return new WaitForSeconds(0.25f);

        obj.SetActive(true);
        obj.GetComponent<Rigidbody2D>().velocity = v;

        // The ball is reactivated and given back its speed first, and only then moved onto the
        // target.
        Target.DoExit(obj);
       
    }


    public void DoExit(GameObject teleportedObject)
    {
        // The mode is set before the ball is moved here, so the trigger entry this causes is
        // ignored.
        mode = PortalMode.ObjectExiting;
        teleportedObject.transform.position = transform.position;
      
    }





    public void OnValidate()
    {
    // handle custom naming for each portal   

        if (String.IsNullOrEmpty(PortalName) || FindObjectsOfType<Portal>().Where(portal => portal.PortalName == PortalName).ToArray().Length > 1)
        {
            PortalName = GenerateName();
        }
    }

    static string GenerateName()
    {
        // The tick count makes names generated at different moments differ.
        return String.Format("portal_{0}", DateTime.Now.Ticks);
    }

    public override string ToString()
    {
        return PortalName;
    }

    void OnDrawGizmos()
    {
        // Draws a green line only halfway to the target, so the direction of each link can be seen
        // in the scene view.
        if (Target != null)
            Debug.DrawLine(transform.position, Vector2.Lerp(transform.position, Target.transform.position, 0.5f), Color.green);
    }
}
