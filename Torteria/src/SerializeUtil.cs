/*
 * Packs a sequence of typed values (string, int, bool, float, long) into one byte array and reads
 * them back in the same order. Each Add call appends a DataUnit; Encode writes a 4-byte unit count
 * followed by each unit's bytes, and every unit starts with a one-byte type tag. Decode replaces
 * the list from such an array and rewinds the read cursor. After that, the Get methods must be
 * called in the order the values were added, and each one advances the cursor only when the type
 * matches. Multi-byte numbers go through BitConverter, so the byte order is that of the machine.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class SerializeUtil {
    /// <summary>
    /// The numeric value of each member is written as the type tag byte (STRING is 0 up to LONG at
    /// 4), so reordering or inserting members changes the encoded format and breaks reading data
    /// encoded earlier.
    /// </summary>
    private enum DataType
    {
        STRING,
        INTEGER,
        BOOL,
        FLOAT,
        LONG,
    };

    /// <summary>
    /// One typed value; only the field matching t is meaningful, the others keep their defaults.
    /// </summary>
    private class DataUnit
    {
        public DataType t;
        public string strData;
        public int intData;
        public bool boolData;
        public float floatData;
        public long longData;

        public DataUnit()
        {
        }

        /// <summary>
        /// Gives the size in bytes that GetBytes will produce. Example: the string "ab" takes 1 tag
        /// byte + 4 length bytes + 4 UTF-16 bytes = 9, an int takes 5 and a bool takes 2.
        /// </summary>
        public int GetTotalLenth()
        {
            int total = 1;  //datatype１バイト

            switch (t)
            {
                case DataType.STRING:
                    total += 4;  //lenth格納用4バイト
                    // Encoding.Unicode is UTF-16 little-endian, so each character in the basic
                    // plane takes two bytes.
                    total += System.Text.Encoding.Unicode.GetBytes(strData).Length;    //データ
                    break;
                case DataType.BOOL:  //1バイト
                    total ++;
                    break;
                case DataType.INTEGER:  //4バイト
                    total += 4;
                    break;
                case DataType.FLOAT:  //4バイト
                    total += 4;
                    break;
                case DataType.LONG:  //8バイト
                    total += 8;
                    break;
            }

            return total;
        }

        /// <summary>
        /// The layout here must mirror SetBytes exactly: a tag byte, then either a 4-byte length
        /// plus the string bytes, or the fixed-size value.
        /// </summary>
        public byte[] GetBytes()
        {
            int datalen = GetTotalLenth();
            byte[] data_bytes = new byte[datalen];

            int idx = 0;

            data_bytes[idx] = (byte)t;
            idx++;

            switch (t)
            {
                case DataType.STRING:
                    byte[] str_bytes = System.Text.Encoding.Unicode.GetBytes(strData);
                    // The stored length is the UTF-16 byte count, not the character count, and
                    // SetBytes reads it back as a byte count.
                    System.Buffer.BlockCopy(BitConverter.GetBytes(str_bytes.Length), 0, data_bytes, idx, 4);  //文字数4バイト
                    idx += 4;
                    System.Buffer.BlockCopy(str_bytes, 0, data_bytes, idx, str_bytes.Length);  //データ
                    idx += str_bytes.Length;
                    break;
                case DataType.BOOL:  //1バイト
                    data_bytes[idx] = (byte)(boolData ? 1 : 0);
                    idx++;
                    break;
                case DataType.INTEGER:  //4バイト
                    System.Buffer.BlockCopy(BitConverter.GetBytes(intData), 0, data_bytes, idx, 4);
                    idx += 4;
                    break;
                case DataType.FLOAT:  //4バイト
                    System.Buffer.BlockCopy(BitConverter.GetBytes(floatData), 0, data_bytes, idx, 4);
                    idx += 4;
                    break;
                case DataType.LONG:  //8バイト
                    System.Buffer.BlockCopy(BitConverter.GetBytes(longData), 0, data_bytes, idx, 8);
                    idx += 8;
                    break;
            }

            return data_bytes;
        }

        /// <summary>
        /// Reads one unit starting at offset and returns the offset just past it, so Decode can
        /// chain calls through the array. An unknown tag byte matches no case and consumes only
        /// that one byte.
        /// </summary>
        public int SetBytes(byte[] src, int offset)
        {
            t = (DataType)src[offset];
            offset++;

            switch (t)
            {
                case DataType.STRING:
                    int len = BitConverter.ToInt32(src, offset);
                    offset += 4;
                    byte[] str_bytes = new byte[len];
                    System.Buffer.BlockCopy(src, offset, str_bytes, 0, len);
                    offset += len;
                    strData = System.Text.Encoding.Unicode.GetString(str_bytes);
                    break;
                case DataType.BOOL:  //1バイト
                    // Only a byte equal to 1 reads as true; any other value reads as false.
                    boolData = (src[offset] == 1) ? true : false;
                    offset++;
                    break;
                case DataType.INTEGER:  //4バイト
                    intData = BitConverter.ToInt32(src, offset);
                    offset += 4;
                    break;
                case DataType.FLOAT:  //4バイト
                    floatData = BitConverter.ToSingle(src, offset);
                    offset += 4;
                    break;
                case DataType.LONG:  //8バイト
                    // Reading as unsigned and casting back keeps the same 64 bits, so negative
                    // values round-trip.
                    longData = (long)BitConverter.ToUInt64(src, offset);
                    offset += 8;
                    break;
            }

            return offset;
        }
    }

    /// <summary>
    /// Holds the values in Add order; the Get methods read them from curUnitIdx onward.
    /// </summary>
    List<DataUnit> units = new List<DataUnit>();
    /// <summary>
    /// Read cursor into units; only a successful Get call, Clear or Decode moves it.
    /// </summary>
    int curUnitIdx = 0;

    public SerializeUtil()
    {

    }

    public void Clear()
    {
        units.Clear();
        curUnitIdx = 0;
    }

    /// <summary>
    /// The first pass sizes the buffer so the copy pass needs no resizing. Example: Add(5) then
    /// Add(true) gives 4 + 5 + 2 = 11 bytes.
    /// </summary>
    public byte[] Encode()
    {
        int total = 4;  //unitの数をとっておく。4バイト

        for (int i = 0; i < units.Count; ++i)
        {
            DataUnit unit = units[i];
            total += unit.GetTotalLenth();
        }

        byte[] concated_bytes = new byte[total];

        int idx = 0;

        //unitの数を格納
        System.Buffer.BlockCopy(BitConverter.GetBytes(units.Count), 0, concated_bytes, idx, 4);
        idx += 4;

        //unitを格納
        for (int i = 0; i < units.Count; ++i)
        {
            DataUnit unit = units[i];
            byte[] data_bytes = unit.GetBytes();
            System.Buffer.BlockCopy(data_bytes, 0, concated_bytes, idx, data_bytes.Length);  //データ
            idx += data_bytes.Length;
        }

        return concated_bytes;
    }


    /// <summary>
    /// Expects the exact layout produced by Encode. The leading count decides how many units are
    /// read, and each SetBytes call returns where the next unit begins.
    /// </summary>
    public void Decode(byte[] bytes)
    {
        Clear();

        int offset = 0;

        //unitの数
        int unit_num = BitConverter.ToInt32(bytes, offset);
        offset += 4;
        for(int i = 0; i < unit_num; ++i)
        {
            DataUnit unit = new DataUnit();
            offset = unit.SetBytes(bytes, offset);

            units.Add(unit);
        }
        // Rewinds so that the first Get call returns the first decoded value.
        curUnitIdx = 0;
    }

    public void Add(string data)
    {
        DataUnit unit = new DataUnit();
        unit.t = DataType.STRING;
        unit.strData = data;
        units.Add(unit);
    }

    public void Add(int data)
    {
        DataUnit unit = new DataUnit();
        unit.t = DataType.INTEGER;
        unit.intData = data;
        units.Add(unit);
    }

    public void Add(bool data)
    {
        DataUnit unit = new DataUnit();
        unit.t = DataType.BOOL;
        unit.boolData = data;
        units.Add(unit);
    }

    public void Add(float data)
    {
        DataUnit unit = new DataUnit();
        unit.t = DataType.FLOAT;
        unit.floatData = data;
        units.Add(unit);
    }

    public void Add(long data)
    {
        DataUnit unit = new DataUnit();
        unit.t = DataType.LONG;
        unit.longData = data;
        units.Add(unit);
    }

    /// <summary>
    /// On a type mismatch the cursor is not advanced, so the same unit can be read again with the
    /// matching getter. Reading past the end throws inside the try and is logged. In both cases
    /// defaultValue is returned.
    /// </summary>
    public string GetStr(string defaultValue = null)
    {
        try
        {
            DataUnit unit = units[curUnitIdx];

            if (unit.t != DataType.STRING)
            {
                Debug.Log("GetStr:" + unit.t);
                return defaultValue;
            }

            curUnitIdx++;

            return unit.strData;

        }
        catch (Exception e)
        {
            Debug.Log(e);

        }

        return defaultValue;
    }

    /// <summary>
    /// Follows the same cursor rules as GetStr and advances only on an INTEGER unit.
    /// </summary>
    public int GetInt(int defaultValue = 0)
    {
        try
        {
            DataUnit unit = units[curUnitIdx];

            if (unit.t != DataType.INTEGER)
            {
                Debug.Log("GetInt:" + unit.t);
                return defaultValue;
            }
            curUnitIdx++;

            return unit.intData;

        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        return defaultValue;

    }

    /// <summary>
    /// Follows the same cursor rules as GetStr and advances only on a BOOL unit.
    /// </summary>
    public bool GetBool(bool defaultValue = false)
    {
        try
        {
            DataUnit unit = units[curUnitIdx];

            if (unit.t != DataType.BOOL)
            {
                Debug.Log("GetBool:" + unit.t);
                return defaultValue;
            }

            curUnitIdx++;

            return unit.boolData;

        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        return defaultValue;
    }

    /// <summary>
    /// Follows the same cursor rules as GetStr and advances only on a FLOAT unit.
    /// </summary>
    public float GetFloat(float defaultValue = 0.0f)
    {
        try
        {
            DataUnit unit = units[curUnitIdx];

            if (unit.t != DataType.FLOAT)
            {
                Debug.Log("GetFloat:" + unit.t);
                return defaultValue;
            }
            curUnitIdx++;

            return unit.floatData;

        }
        catch (Exception e)
        {
            Debug.Log(e);

        }
        return defaultValue;

    }

    /// <summary>
    /// Follows the same cursor rules as GetStr and advances only on a LONG unit.
    /// </summary>
    public long GetLong(long defaultValue = 0)
    {
        try
        {
            DataUnit unit = units[curUnitIdx];

            if (unit.t != DataType.LONG)
            {
                Debug.Log("GetLong:" + unit.t);
                return defaultValue;
            }
            curUnitIdx++;

            return unit.longData;

        }
        catch (Exception e)
        {
            Debug.Log(e);

        }
        return defaultValue;
    }

    /// <summary>
    /// True while a Get call still has a unit to read at the cursor.
    /// </summary>
    public bool IsNextData()
    {
        if (units.Count <= curUnitIdx)
            return false;

        return true;
    }
}
