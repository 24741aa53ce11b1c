/*
 * An empty component; the pill bug's item_effect field holds one.
 */
using UnityEngine;

public class ItemEffect : MonoBehaviour
{
}
