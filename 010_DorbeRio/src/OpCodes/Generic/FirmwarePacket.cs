/*
 * Feeds a firmware image to a device in 32-byte chunks, each preceded by a two-byte target
 * address. The image is looked up by device name in the firmware wrapper from the base settings,
 * once on construction and again whenever FirmwareWrapperInitialized finds none. UpdateFirmware
 * writes the next chunk and advances NextByteIndex. ByteIndex, which sets the chunk address and
 * FinishedUploading, moves only when ShiftIndex copies NextByteIndex into it, so address and data
 * agree only when ShiftIndex runs between chunks.
 */
using System;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Devices;
using DorbeRio.Settings;
using AuxiliaryLibrary;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public class FirmwarePacket
    {
        private string FirmwareDeviceName;
        
        /// <summary>
        /// ByteIndex is the committed position; NextByteIndex points just past the last chunk
        /// written.
        /// </summary>
        private int ByteIndex = 0;
        private int NextByteIndex = 0;

        public int ProgressPercent
        {
            // For example, 512 of 2048 bytes written gives 25. It counts chunks written, not
            // chunks committed.
            get { return (int)(100 * (float)this.NextByteIndex / this.TotalSize); }
        }

        private const byte FirmwarePacketLength = 32;

        public byte[] Address = new byte[2];

        private long TotalSize;
        private DeviceFirmwareInformation DeviceFirmwareInfo;
         
        // No image for this device's name (no wrapper, or none for its family) reads as version 0.
        public float FirmwareVersion { get { return this.FirmwareWrapperInitialized ? this.DeviceFirmwareInfo.FirmwareVersion : 0; } }
        public bool FinishedUploading { get { return this.ByteIndex >= TotalSize; } }
        /// <summary>
        /// Retries Initialize while no image is known, so a wrapper loaded later is picked up.
        /// Initialize resets the counters, but once an image exists it no longer runs here, so
        /// progress is kept.
        /// </summary>
        public bool FirmwareWrapperInitialized 
        { 
            get 
            { 
                if (this.DeviceFirmwareInfo != null)
                    return true;
                this.Initialize();
                if (this.DeviceFirmwareInfo != null)
                    return true;
                return false;
            } 
        }

        public FirmwarePacket(string FirmwareDeviceName)
        {
            this.FirmwareDeviceName = FirmwareDeviceName;
            this.Initialize();
        }

        private void Reset()
        {
            // Without an image the total size is 0, so FinishedUploading reads true at once.
            if (this.DeviceFirmwareInfo == null)
                this.TotalSize = 0;
            else
                this.TotalSize = DeviceFirmwareInfo.FirmwareByteArray.Length;

            NextByteIndex = ByteIndex = 0;
            OpCode.InitializeArray(ref Address);
        }

        public bool Initialize()
        {
            // Returns false only when there is no wrapper. A wrapper with no entry for this name
            // still returns true, leaving DeviceFirmwareInfo null.
            if (SettingsFile.BaseSettings.FirmwareWrapper == null)
                return false;

            // The image is looked up by the device name given at construction; a wrapper without
            // one for it leaves the packet without an image.
            SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList.TryGetValue(this.FirmwareDeviceName, out this.DeviceFirmwareInfo);

            this.Reset();
            return true;
        }
        
        /// <summary>
        /// With a 64-byte image, the first call writes bytes 0 to 31 and returns
        /// NextPacketAvailable. After ShiftIndex, the second call writes bytes 32 to 63, reaches
        /// the end, shifts by itself and returns EndOfFile. A further call writes nothing and
        /// returns EndOfFile.
        /// </summary>
        public FirmwareStatus UpdateFirmware(ref byte[] OutReport, ref int Index)
        {
            if (!this.FirmwareWrapperInitialized)
                return FirmwareStatus.Error;

            byte[] FirmwareByteArray = DeviceFirmwareInfo.FirmwareByteArray;
            int FirmwareFirstMemoryAddress = DeviceFirmwareInfo.FirmwareFirstMemoryAddress;

            short NumberOfPackets = 0;

            if (FinishedUploading)
                return FirmwareStatus.EndOfFile;

            try
            {
                // The address is the image's first memory address plus ByteIndex. If the image
                // length is not a multiple of 32, the last chunk reads past the end; the exception
                // is logged and the call then reports EndOfFile.
                this.PopulateFirmwareData(ref OutReport, ref Index, FirmwareFirstMemoryAddress + ByteIndex, FirmwareByteArray);
            }
            catch (Exception)
            {
                MicroXDevice.WriteToLog("Reached end of data");
            }
            NumberOfPackets++;

            if (this.NextByteIndex < FirmwareByteArray.Length)
                return FirmwareStatus.NextPacketAvailable;

            this.ShiftIndex();
            return FirmwareStatus.EndOfFile;
        }

        public void ShiftIndex()
        {
            ByteIndex = NextByteIndex;
        }

        private void PopulateFirmwareData(ref byte[] OutReport, ref int Index, int StartPosition, byte[] FirmwareByteArray)
        {
            this.PopulateAddress(ref OutReport, ref Index, StartPosition, FirmwareByteArray);
            this.PopulateData(ref OutReport, ref Index, FirmwareByteArray);
        }

        // This function populates the values of data to program according to the predefined device
        private void PopulateData(ref byte[] OutReport, ref int Index, byte[] FirmwareByteArray)
        {
            for (int j = 0; j < FirmwarePacketLength; j++)
                OutReport[Index++] = FirmwareByteArray[this.NextByteIndex++];
        }
        // This function populates the address of firmware data that will be programed according to predefined device
        private void PopulateAddress(ref byte[] OutReport, ref int Index, int StartPosition, byte[] FirmwareByteArray)
        {
            // Only the low 16 bits of StartPosition are kept, so 0x1A40 gives 0x1A then 0x40. Each
            // byte is also stored in Address for AddressString.
            Address[0] = OutReport[Index++] = (byte)((StartPosition & 0xFF00) >> 8); // High address bits
            Address[1] = OutReport[Index++] = (byte)(StartPosition & 0xFF);  // Low address bits
        }
    }
}
