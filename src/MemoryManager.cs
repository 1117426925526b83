/*
 * Receives a low-memory notification and only logs a warning, ignoring the message text.
 */
using UnityEngine;

public class MemoryManager : MonoBehaviour
{
    public void ReceivedMemoryWarning( string message )
    {
        Debug.LogWarning("##[Warnning] Memory Manager RECEIVED LOW MEMORY WARNING !!!");
    }
}
