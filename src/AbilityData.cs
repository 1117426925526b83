/*
 * Holds one ability record read from a binary stream as three 32-bit integers, in this order:
 * Index, StringIndex and number type.
 */
using System;
using System.IO;

public class AbilityData
{
    public int				Index;
    public int				StringIndex;
    public NUMBERTYPE		numbertype;
    
    public AbilityData()
    {
        // empty
    }
    
    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            StringIndex = reader.ReadInt32();
            numbertype = (NUMBERTYPE)reader.ReadInt32();
        }
        catch (Exception ex)
        {
            // On a read failure, fields already read are kept and Index is logged as it stands.
            UnityEngine.Debug.LogError(string.Format("AbilityData : [{0}]", Index));
            UnityEngine.Debug.LogError(ex.Message);
        }
    }
}
