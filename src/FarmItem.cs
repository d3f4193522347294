/*
 * Marks a networked farmable object and drives each player's farming pop-up from its 2D trigger.
 * While a player collider stays inside, that player's FarmManager is asked to show the pop-up on
 * every physics step. On exit, the pop-up is hidden only if this object is the one being shown.
 * isAvailable is a SyncVar, so the server's value reaches clients. Farm always goes through a
 * Command, while DestroySelf destroys directly on the server and otherwise asks the server.
 */
using Mirror;
using UnityEngine;

public class FarmItem : NetworkBehaviour
{
    public float farmingTime = 30f;
    public string lootDrop;
    [SyncVar]
    public bool isAvailable = true;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<FarmManager>().ShowPopUp(this);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("GameObject : " + gameObject);
            if (other.GetComponent<FarmManager>() == null)
            {
                return;
            }
            Debug.Log("active item : " + other.GetComponent<FarmManager>().activeItem);
            // Another item may have taken over the pop-up since entry; hiding without this check
            // would close that item's pop-up instead.
            if (other.GetComponent<FarmManager>().activeItem == this)
            {
                other.GetComponent<FarmManager>().HidePopUp();
                Debug.Log("**** player exit from farm item ! ****");
            } 
        }
    }

    public void Farm()
    {
        CmdSetAvailability(false);
    }

    [Command]
    void CmdSetAvailability(bool val)
    {
        Debug.Log("This farming item is being used", gameObject);
        isAvailable = val;
    }

    public void DestroySelf()
    {
        if (isServer)
        {
            NetworkServer.Destroy(gameObject);
        } else
        {
            CmdDestroySelf();
        }
    }

    [Command]
    void CmdDestroySelf()
    {
        NetworkServer.Destroy(gameObject);
    }
}
