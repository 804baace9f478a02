/*
 * Produces one device identifier and keeps it stable across runs by checking three stores in order
 * and writing the chosen value back to all of them. The constructor reads first and then writes,
 * so a value found in any one store is copied into the others. When no store has a value, the
 * platform's device identifier becomes the seed. GetMACChecksum folds network hardware addresses
 * into a 16-byte value formatted as a Guid.
 */
using System.Security.Cryptography;
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Net.NetworkInformation;

public class MetricsGUID
{
    private const string PersistentDataGUID = "/GUID.txt";
    private const string ExternalStorageGUID = "/sdcard/.FenteRa/GUID.txt";

    private string guid;

    public MetricsGUID() {
		guid = GetGUIDFromConfig();
        // Writing back whatever was read, even a value from PlayerPrefs, restores a file store
        // that was deleted since the last run.
        WriteGUIDToConfig(guid);
		
        if(Debug.isDebugBuild) {
            Debug.Log(guid);
        }
    }

    public override string ToString() {
        return guid;
    }

    private static string GetGUIDFromConfig() {
        //1. PlayerPrefs
        //2. File - Application.persistantDataPath
        //3. File - external
        //4. UnityGUID
        if(PlayerPrefs.HasKey("GUID"))
            return PlayerPrefs.GetString("GUID");

        var guidFilename = Application.persistentDataPath + PersistentDataGUID;
        if(File.Exists(guidFilename)) {
            var fileString = File.ReadAllText(guidFilename);
            // Trimming before the check makes a file holding only whitespace or newlines count as
            // empty, so lookup falls through to the next store.
            if(!string.IsNullOrEmpty(fileString.Trim()))
                return fileString.Trim();
        }

        //ext sdcard
        var sdGUID = ExternalStorageGUID;
        if(File.Exists(sdGUID)) {
            var fileString = File.ReadAllText(sdGUID);
            if(!string.IsNullOrEmpty(fileString.Trim()))
                return fileString.Trim();
        }

        return SystemInfo.deviceUniqueIdentifier;
    }

    private static void WriteGUIDToConfig(string guid) {
        var guidFilename = Application.persistentDataPath + PersistentDataGUID;

        //1. write to PlayerPrefs
        PlayerPrefs.SetString("GUID", guid);

        //2. write to Application.persistantDataPath
        try {
            // Only UnauthorizedAccessException is caught here, so other I/O exceptions reach the
            // constructor's caller.
            Directory.CreateDirectory(Path.GetDirectoryName(guidFilename));
            File.WriteAllText(guidFilename, guid);
        } catch(System.UnauthorizedAccessException) {}

        //3. write to external SDCard
        try {
            Directory.CreateDirectory(Path.GetDirectoryName(ExternalStorageGUID));
            File.WriteAllText(ExternalStorageGUID, guid);
        } catch(System.UnauthorizedAccessException) {}
    }

    private static string GetMACChecksum() {
        var crcMemory = new MemoryStream();
        var writer = new BinaryWriter(crcMemory);

        foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces()) {
            if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet) {
                writer.Write(networkInterface.GetPhysicalAddress().GetAddressBytes());
            }
        }

        writer.Flush();
        crcMemory.Flush();

        // With no Ethernet interface, or none with address bytes, the stream stays empty and the
        // method returns null instead of a Guid string.
        if(crcMemory.Length == 0)
            return null;

        var checksumBytes = new byte[16];
        var byteIndex = 0;
        foreach(var addressByte in crcMemory.ToArray()) {
            // Masking with 15 wraps the index every 16 bytes, XOR-folding input of any length into
            // the buffer. For example, two 6-byte addresses fill slots 0 to 11, while a third
            // address's last two bytes (stream positions 16 and 17) are XORed into slots 0 and 1.
            checksumBytes[byteIndex & 15] ^= addressByte; //0x0F
            ++byteIndex;
        }
        return new Guid(checksumBytes).ToString();
    }
}
