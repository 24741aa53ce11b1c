using UnityEngine;

/// <summary>
/// Hands itself to any Item whose trigger touches this object, on the collider's object or a
/// parent of it.
/// </summary>
public class ItemReceiver : MonoBehaviour
{
    public bool reject_item = false;
    public event ItemReceivedEventHandler OnItemReceived;

    public void ItemReceived(ItemInformation item_information)
    {
        if (OnItemReceived != null)
        {
            OnItemReceived(item_information);
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        var item = c.gameObject.GetComponentInParent<Item>();
        if (item != null)
        {
            item.Receive(this);
        }
    }
}
