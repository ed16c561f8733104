using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace ZenreVex
{
    public interface IFingerPrintProvider
    {
        string GetFingerPrint();
    }

    /// <summary>
    /// The machine's finger print that the client sends in each packet header: a hash of the machine's
    /// Windows installation id (MachineGuid) and name, the same on each start.
    /// </summary>
    public class FingerPrintProvider : IFingerPrintProvider
    {
        /// <summary>
        /// Shared by all instances, so the hash is computed once per process and every later call
        /// returns the cached string.
        /// </summary>
        private static string fingerPrint;

        public string GetFingerPrint()
        {
            if (fingerPrint != null)
                return fingerPrint;

            // The '|' separators keep neighbouring parts from running together. If MachineGuid
            // cannot be read, that part is empty and the print still varies by name and processor
            // count.
            string source = ReadMachineGuid() + "|" + Environment.MachineName + "|" + Environment.ProcessorCount;
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                // This is the 32-byte SHA-256 digest as uppercase hex without dashes, so it is
                // always 64 characters.
                fingerPrint = BitConverter.ToString(hash).Replace("-", string.Empty);
            }

            return fingerPrint;
        }

        private static string ReadMachineGuid()
        {
            try
            {
                // The 64-bit registry view is opened explicitly, so a 32-bit process reads the
                // same key as a 64-bit one.
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                    return key?.GetValue("MachineGuid") as string ?? string.Empty;
            }
            catch (Exception)
            {
                // Any registry failure gives an empty id instead of stopping the finger print.
                return string.Empty;
            }
        }
    }
}
