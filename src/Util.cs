/*
 * Static helpers used independently: case-insensitive enum parsing, bracket-tag substitution,
 * horizontal distances that subtract scaled CharacterController radii, gizmo circles and arcs,
 * Bezier evaluation of degree two, three and n, running an external command, recursive child
 * search, directory copying and comparison, SharpZipLib archiving, and byte or MD5 file
 * comparison. ConvertTag builds its result through Text.Str and convertTag, and
 * CompareFolderWithByte recurses through itself and CompareFileWithByte.
 */
using UnityEngine;

using System;
using System.IO;
using System.Security.Cryptography;

using ICSharpCode.SharpZipLib.Zip;

using System.Collections.Generic;

public class Util
{
    /// <summary>
    /// On a bad name it logs the message with the input and returns default(T), which for an enum
    /// is its zero value, so a failed parse and that value look alike.
    /// </summary>
    public static T ParseEnum<T>( string value )
    {
        try
        {
            var result = (T)Enum.Parse( typeof( T ), value, true );
            return result;
        }
        catch( Exception exception )
        {
            Debug.Log( exception.Message + " : " + value );
        }

        return default(T);
    }
    
    /// <summary>
    /// Replaces each bracketed tag that matches a key in strs with the value after it, e.g. ("Hp
    /// [a]/[b]", "[a]", "10") gives "Hp 10/[b]"; unmatched tags stay, and null or empty content
    /// returns null.
    /// </summary>
    public static string ConvertTag( string content, params string[] strs )
    {
        if( string.IsNullOrEmpty( content ) )
            return null;

        string resultStr = string.Empty;
        int cutStart = 0;
        while( content.IndexOf( '[' ) != -1 )
        {
            cutStart = content.IndexOf( '[' );
            resultStr = Text.Str( resultStr, content.Substring( 0, cutStart ) );
            content = content.Remove( 0, cutStart );

            cutStart = content.IndexOf( ']' );
            // An unclosed '[' stops the scan; the remaining text, bracket included, is appended as
            // is.
            if( cutStart == -1 )
                break;

            resultStr = Text.Str( resultStr, convertTag( content.Substring( 0, cutStart + 1 ), strs ) );
            content = content.Remove( 0, cutStart + 1 );
        }

        return Text.Str( resultStr, content );
    }

    private static string convertTag( string tag, params string[] strs )
    {
        // strs is read as key, replacement pairs, with the brackets part of each key, so it needs
        // an even length.
        for( int i = 0; i < strs.Length; i += 2 )
        {
            if( tag == strs[i] )
                return strs[i + 1];
        }

        return tag;
    }

    /// <summary>
    /// Returns the unscaled radius, or 0 without a CharacterController.
    /// </summary>
    public static float GetRadius( GameObject obj )
    {
        var contorller = obj.GetComponent<CharacterController>();
        if( contorller == null )
            return 0;

        return contorller.radius;
    }

    public static float GetDistance2D( Vector3 src, Vector3 dest )
    {
        src.y = 0;
        dest.y = 0;
        return Vector3.Distance( src, dest );
    }

    public static float GetDistance2D( GameObject src, GameObject dest )
    {
        // A null object yields 0, the same as touching.
        if( src == null || dest == null )
            return 0.0f;

        var src_charController = src.GetComponent<CharacterController>();
        // Only localScale.x scales the radius; e.g. centres 5 apart with radius 0.5 and scale 2 on
        // both give 5 - 1 - 1 = 3, and overlapping objects give a negative gap.
        float src_scaleRadius = src.transform.localScale.x * ( src_charController != null ? src_charController.radius : 0.0f );

        var dest_charContoller = dest.GetComponent<CharacterController>();
        float dest_scaleRadius = dest.transform.localScale.x * ( dest_charContoller != null ? dest_charContoller.radius : 0.0f );

        // Local positions are compared, not world positions.
        Vector3 src_pos = src.transform.localPosition;
        src_pos.y = 0;
        Vector3 dest_pos = dest.transform.localPosition;
        dest_pos.y = 0;
        return Vector3.Distance( src_pos, dest_pos ) - src_scaleRadius - dest_scaleRadius;
    }

    public static float GetDistance2D( GameObject src, Vector3 destPos )
    {
        if( src == null )
            return 0.0f;

        var src_charController = src.GetComponent<CharacterController>();
        float src_scaleRadius = src.transform.localScale.x * ( src_charController != null ? src_charController.radius : 0.0f );
        Vector3 src_pos = src.transform.localPosition;
        src_pos.y = 0;
        destPos.y = 0;

        return Vector3.Distance( src_pos, destPos ) - src_scaleRadius;
    }

    public static Vector3 GetDirection2D( Vector3 src, Vector3 dest )
    {
        src.y = 0;
        dest.y = 0;
        // The same horizontal position gives a zero vector, since normalized returns zero for
        // near-zero lengths.
        return ( dest - src ).normalized;
    }

    public static void GizmoDrawCircleXZ( Vector3 pos, float r, Color color )
    {
        Gizmos.color = color;
        Vector3 circlePos = GetCirclePosXZ( pos, r, -Mathf.PI );
        // Steps 0.1 rad from -π, the first chord having zero length; the last DrawLine closes the
        // gap left before π.
        for( float radius = -Mathf.PI; radius < Mathf.PI; radius += 0.1f )
        {
            Vector3 newCirclePos = GetCirclePosXZ( pos, r, radius );
            Gizmos.DrawLine( circlePos, newCirclePos );

            circlePos = newCirclePos;
        }
        Gizmos.DrawLine( circlePos, GetCirclePosXZ( pos, r, Mathf.PI ) );
    }

    /// <summary>
    /// Draws only the arc, centred on the +x direction in the XY plane and spanning radian in
    /// total, without lines back to orig.
    /// </summary>
    public static void GizmoDrawSectorXY( Vector3 orig, float range, float radian, Color color )
    {
        Gizmos.color = color;

        Vector3 p0 = GetCirclePosXY( orig, range, -radian / 2f );
        for( float indent = -radian / 2f; indent <= radian / 2f; indent += 0.1f )
        {
            Vector3 p1 = GetCirclePosXY( orig, range, indent );
            Gizmos.DrawLine( p0, p1 );

            p0 = p1;
        }
        Gizmos.DrawLine( p0, GetCirclePosXY( orig, range, radian / 2f ) );
    }

    /// <summary>
    /// Angle 0 points along +x and π/2 along +z; y is kept from orig.
    /// </summary>
    public static Vector3 GetCirclePosXZ( Vector3 orig, float range, float radian )
    {
        Vector3 circlePos = orig;
        circlePos.x = orig.x + Mathf.Cos( radian ) * range;
        circlePos.z = orig.z + Mathf.Sin( radian ) * range;
        return circlePos;
    }

    public static Vector3 GetCirclePosXY( Vector3 orig, float range, float radian )
    {
        Vector3 circlePos = orig;
        circlePos.x = orig.x + Mathf.Cos( radian ) * range;
        circlePos.y = orig.y + Mathf.Sin( radian ) * range;
        return circlePos;
    }

    /// <summary>
    /// Quadratic curve (1-mu)²p1 + 2(1-mu)mu p2 + mu²p3; mu 0 gives p1, 1 gives p3, and 0.5 weights
    /// them 0.25, 0.5, 0.25.
    /// </summary>
    public static Vector3 Bezier3( Vector3 p1, Vector3 p2, Vector3 p3, float mu )
    {
        float mum1, mum12;
        float mu2 = mu * mu;

        mum1 = 1 - mu;
        mum12 = mum1 * mum1;

        Vector3 p = new Vector3();
        p.x = p1.x * mum12 + 2 * p2.x * mum1 * mu + p3.x * mu2;
        p.y = p1.y * mum12 + 2 * p2.y * mum1 * mu + p3.y * mu2;
        p.z = p1.z * mum12 + 2 * p2.z * mum1 * mu + p3.z * mu2;

        return p;
    }

    /// <summary>
    /// Cubic curve; at mu 0.5 the four weights are 1/8, 3/8, 3/8, 1/8.
    /// </summary>
    public static Vector3 Bezier4( Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float mu )
    {
        float mum1 = 1 - mu;
        float mum13 = mum1 * mum1 * mum1;
        float mu3 = mu * mu * mu;
        
        Vector3 p = new Vector3();
        p.x = p1.x * mum13 + 3 * mu * mum1 * mum1 * p2.x + 3 * mu * mu * mum1 * p3.x + mu3 * p4.x;
        p.y = p1.y * mum13 + 3 * mu * mum1 * mum1 * p2.y + 3 * mu * mu * mum1 * p3.y + mu3 * p4.y;
        p.z = p1.z * mum13 + 3 * mu * mum1 * mum1 * p2.z + 3 * mu * mu * mum1 * p3.z + mu3 * p4.z;

        return p;
    }

    /// <summary>
    /// Degree-n curve over p[0..n], so p needs at least n+1 points; point a gets weight
    /// C(n,a)·mu^a·(1-mu)^(n-a).
    /// </summary>
    public static Vector3 Bezier( Vector3[] p, int n, float mu )
    {
        int a, b, c, d;
        float r, u, v;
        Vector3 pt = Vector3.zero;

        u = 1;
        v = Mathf.Pow( 1 - mu, n );

        for( a = 0; a <= n; a++ )
        {
            c = n;
            b = a;
            d = n - a;

            v = Mathf.Pow( 1 - mu, n - a );
            r = u * v;
            u *= mu;

            // Builds C(n,a) by multiplying n down to 1 while dividing by a! and (n-a)! in step to
            // keep r small; e.g. n 2, a 1: r is multiplied by 2 then 1 with no divisions, giving
            // 2·mu·(1-mu).
            while( c >= 1 )
            {
                r *= c;
                c--;

                if( b > 1 )
                {
                    r /= b; b--;
                }

                if( d > 1 )
                {
                    r /= d; d--;
                }
            }

            pt.x += p[a].x * r;
            pt.y += p[a].y * r;
            pt.z += p[a].z * r;
        }

        return pt;
    }

    /// <summary>
    /// Runs command without the shell in relativePath resolved against the current directory, logs
    /// and returns its standard output, blocking until it exits; standard error is not captured.
    /// </summary>
    public static string ExecuteCommand( string command, string args, string relativePath = "." )
    {
        var start = new System.Diagnostics.ProcessStartInfo( command, args );

        start.WorkingDirectory = Path.GetFullPath( relativePath );

        start.RedirectStandardOutput = true;
        start.UseShellExecute = false;

        using( var process = System.Diagnostics.Process.Start( start ) )
        {
            // Reading to the end before WaitForExit keeps a full output pipe from stalling the
            // child.
            string result = process.StandardOutput.ReadToEnd();
            Debug.Log( "ExcuteCommand " + command + " args : " + args + " result : " + result );
            process.WaitForExit();

            return result;
        }
    }

    /// <summary>
    /// Transform.Find checks direct children (or a slash path) first, then each child's subtree is
    /// searched in order, depth first; null if nothing matches.
    /// </summary>
    public static Transform FindChildByName( Transform parent, string childName )
    {
        var trans = parent.Find( childName );

        if( trans == null )
        {
            for( int i = 0; i < parent.childCount; ++i )
            {
                trans = FindChildByName( parent.GetChild( i ), childName );
                if( trans != null )
                    break;
            }
        }

        return trans;
    }

    /// <summary>
    /// Entries of exceptList are cast to string and compared with the extension including its dot,
    /// such as ".meta"; matching files are skipped. An existing destination file makes CopyTo throw
    /// since overwrite is false.
    /// </summary>
    public static void DirectoryCopy( string sourceDirName, string destDirName, bool copySubDirs, params object[] exceptList )
    {
        var dir = new DirectoryInfo( sourceDirName );
        if( !dir.Exists )
        {
            throw new DirectoryNotFoundException(
                "Source directory does not exist or could not be found: "
                + sourceDirName );
        }

        // Listed before the destination is created, so a destination inside the source is not
        // copied into itself at this level.
        var dirs = dir.GetDirectories();
        // If the destination directory doesn't exist, create it.
        if( !Directory.Exists( destDirName ) )
        {
            Directory.CreateDirectory( destDirName );
        }

        // Get the files in the directory and copy them to the new location.
        var files = dir.GetFiles();
        foreach ( var file in files )
        {
            bool execute = true;
            for( int i = 0; i < exceptList.Length; ++i )
            {
                if( file.Extension.CompareTo( (string)exceptList[i] ) == 0 )
                {
                    execute = false;
                    break;
                }
            }
            
            if( execute )
            {
                var temppath = Path.Combine( destDirName, file.Name );
                file.CopyTo( temppath, false );
            }
        }

        // If copying subdirectories, copy them and their contents to new location.
        if( copySubDirs )
        {
            foreach( var subdir in dirs )
            {
                var temppath = Path.Combine( destDirName, subdir.Name );
                // exceptList is passed down so exclusions apply at every depth.
                DirectoryCopy( subdir.FullName, temppath, copySubDirs, exceptList );
            }
        }
    }

    public static void CompressFolderToZip( string input, string output )
    {
        string[] files = Directory.GetFiles( input, "*.*", SearchOption.AllDirectories );
        using( var zipStream = new ZipOutputStream( File.Create( output ) ) )
        {
            // Level 9 is the strongest compression.
            zipStream.SetLevel( 9 );

            byte[] buffer = new byte[4096];
            for( int i = 0; i < files.Length; ++i )
            {
                // Entry names are paths relative to input: "root\b\c.txt" with input "root"
                // becomes "b\c.txt"; input must lack a trailing separator for this to match.
                ZipEntry entry = new ZipEntry( files[i].Replace( input + Path.DirectorySeparatorChar, string.Empty ) );
                entry.DateTime = DateTime.Now;
                zipStream.PutNextEntry( entry );

                using( FileStream fs = File.OpenRead( files[i] ) )
                {
                    int sourceBytes;
                    do
                    {
                        // Copies in 4096-byte chunks; the last read returns 0 and writes nothing,
                        // ending the loop.
                        sourceBytes = fs.Read( buffer, 0, buffer.Length );
                        zipStream.Write( buffer, 0, sourceBytes );
                    } while( sourceBytes > 0 );
                }
            }

            zipStream.Finish();
            zipStream.Close();
        }
    }

    /// <summary>
    /// Same stream setup as CompressFolderToZip but with one entry, named name, holding the file at
    /// path.
    /// </summary>
    public static void CompressFileToZip( string path, string name, string output )
    {
        using( var zipStream = new ZipOutputStream( File.Create( output ) ) )
        {
            zipStream.SetLevel( 9 );

            byte[] buffer = new byte[4096];

            ZipEntry entry = new ZipEntry( name );
            entry.DateTime = DateTime.Now;
            zipStream.PutNextEntry( entry );

            using( FileStream fs = File.OpenRead( path ) )
            {
                int sourceBytes;
                do
                {
                    sourceBytes = fs.Read( buffer, 0, buffer.Length );
                    zipStream.Write( buffer, 0, sourceBytes );
                } while( sourceBytes > 0 );
            }

            zipStream.Finish();
            zipStream.Close();
        }
    }

    /// <summary>
    /// Divides away the low digits, then keeps the remainder; e.g. 12345 with cutEnd 100 and
    /// cutFront 10 gives 123 then 3, the hundreds digit. Non-positive divisors skip their step.
    /// </summary>
    public static int GetDigitVaule( int value, int cutEnd, int cutFront )
    {
        if( cutEnd > 0 )
            value /= cutEnd;

        if( cutFront > 0 )
            value %= cutFront;

        return value;
    }

    /// <summary>
    /// saveRealTime is the unscaled time when remainTime was stored; e.g. 10 saved at 50 gives 7 at
    /// 53, and the result goes negative once time is up.
    /// </summary>
    public static float GetRemainTimeByRealTime( float remainTime, float saveRealTime )
    {
        return remainTime - ( Time.unscaledTime - saveRealTime );
    }

    /// <summary>
    /// One-way check: each source file must exist in the target with equal bytes, recursing into
    /// subfolders; extra target files are not examined, and a missing source folder gives false.
    /// </summary>
    public static bool CompareFolderWithByte( string sourceFolder, string targetFolder )
    {
        var dirInfo = new DirectoryInfo( sourceFolder );
        if( !dirInfo.Exists )
            return false;

        var dirs = dirInfo.GetDirectories();
        var files = dirInfo.GetFiles();

        string targetFile = string.Empty;
        foreach( var source in files )
        {
            targetFile = Path.Combine( targetFolder, source.Name );
            if( !File.Exists( targetFile ) )
                return false;

            if( !CompareFileWithByte( source.FullName, targetFile ) )
                return false;
        }

        foreach( var dir in dirs )
        {
            if( !CompareFolderWithByte( dir.FullName, Path.Combine( targetFolder, dir.Name ) ) )
                return false;
        }

        return true;
    }

    /// <summary>
    /// Equal only if both streams end together: source "ab" against "abc" leaves target at 'c' when
    /// the source ends, so the final check fails.
    /// </summary>
    public static bool CompareFileWithByte( string source, string target )
    {
        var sourceStream = new FileStream( source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
        var targetStream = new FileStream( target, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );

        int sourceValue = sourceStream.ReadByte();
        int targetValue = targetStream.ReadByte();
        while( sourceValue != -1 )
        {
            if( sourceValue != targetValue )
            {
                sourceStream.Close();
                targetStream.Close();

                return false;
            }

            sourceValue = sourceStream.ReadByte();
            targetValue = targetStream.ReadByte();
        }

        sourceStream.Close();
        targetStream.Close();

        return targetValue == -1;
    }

    /// <summary>
    /// Reads both files fully into memory and compares their MD5 digests byte by byte.
    /// </summary>
    public static bool CompareFileWithHash( string sorce, string target )
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] sorceFile = md5.ComputeHash( File.ReadAllBytes( sorce ) );
        byte[] targetFile = md5.ComputeHash( File.ReadAllBytes( target ) );

        if( sorceFile.Length != targetFile.Length )
            return false;

        for( int i = 0; i < sorceFile.Length; ++i )
        {
            if( sorceFile[i] != targetFile[i] )
                return false;
        }

        return true;
    }
}
