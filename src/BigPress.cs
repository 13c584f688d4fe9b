/*
 * An empty behaviour with no fields or methods; only its type exists.
 */
using UnityEngine;

public class BigPress : MonoBehaviour
{
}
