/*
 * Hides the manage-subscription button when the panel starts.
 */
using UnityEngine;

public class PanelSubscriptionController : MonoBehaviour
{
    public GameObject btnManageSubscription;

    void Start()
    {
        btnManageSubscription.SetActive(false);
    }
}
