/*
 * Base class for pickups. Receive does nothing if the receiver refuses items; otherwise it reports
 * the item's information, applies the subclass effect and destroys the pickup.
 */
using UnityEngine;

public abstract class Item :MonoBehaviour
{
    public ItemInformation item_information = new ItemInformation();

    public void Receive(ItemReceiver receiver)
    {
        // A refused item stays in the scene untouched.
        if (receiver.reject_item)
        {
            return;
        }
        receiver.ItemReceived(item_information);
        ApplyItemEffect(receiver);
        Destroy(gameObject);
    }
    protected abstract void ApplyItemEffect(ItemReceiver receiver);
}
