/*
 * Extension that returns the GameObject's existing component of type T, adding one only when none
 * is found.
 */
using UnityEngine;

public static class UtilByStatic
{
    public static T AddMissingComp<T>( this GameObject go ) where T : Component
    {
        T component = go.GetComponent<T>();
        if( component == null )
        {
            component = go.AddComponent<T>();
        }

        return component;
    }
}
