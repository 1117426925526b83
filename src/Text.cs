/*
 * Builds strings by concatenating arbitrary objects through the shared TextSingleton's
 * StringBuilder, logs them through Unity's Debug, and strips spaces, asterisks and dots from
 * string ends.
 */
using UnityEngine;

using System.Text;

public static class Text
{
    public static string Str( params object[] args )
    {
        return Singleton<TextSingleton>.Inst.String( args );
    }

    /// <summary>
    /// Str called on a string: the string followed by the arguments.
    /// </summary>
    public static string Str( this string first, params object[] args )
    {
        // The receiver goes first, so "Hp ".Str(10, "/", 20) yields "Hp 10/20".
        object[] all = new object[args.Length + 1];
        all[0] = first;
        args.CopyTo( all, 1 );
        return Str( all );
    }

    public static void DebugStr( params object[] args )
    {
        Singleton<TextSingleton>.Inst.DebugString( args );
    }

    public static void DebugStr( bool execute, params object[] args )
    {
        if( !execute )
            return;

        Singleton<TextSingleton>.Inst.DebugString( args );
    }

    public static string Trim( string str )
    {
        int loopCount = 0;
        // The condition checks the whole string while Trim removes only from the ends, so the
        // 100-pass cap is what ends the loop when such a character sits inside, as in "a b".
        while( str.Contains( " " ) || str.Contains( @"*" ) || str.Contains( @"." ) )
        {
            str = str.Trim( new char[] { ' ', '*', '.' } );
            ++loopCount;

            if( 100 <= loopCount )
                break;
        }

        return str;
    }
}

public class TextSingleton : Singleton<TextSingleton>
{
    private StringBuilder sb = new StringBuilder();

    public string String( params object[] args )
    {
        // The one builder is reused by every call on the shared instance, so it is emptied before
        // each concatenation.
        sb.Remove( 0, sb.Length );

        for( int i = 0; i< args.Length; ++i )
            sb.Append( args[i] );

        return sb.ToString();
    }

    public void DebugString( params object[] args )
    {
        Debug.Log( String( args ) );
    }

    public void DebugError( params object[] args )
    {
        Debug.LogError( String( args ) );
    }

    public void DebugWarning( params object[] args )
    {
        Debug.LogWarning( String( args ) );
    }
}
