using System;

namespace Configurator.Models
{
    /// <summary>
    /// CRC-16/MODBUS (reflected polynomial 0xA001, initial 0xFFFF) over a frame's characters, one
    /// byte each as code page 28591 carries them. The two check characters follow the frame, low
    /// byte first.
    /// </summary>
    public static class CRC16
    {
        private static string CheckCharacters(string data)
        {
            int crc = 0xFFFF;
            foreach (char symbol in data)
            {
                crc ^= (byte)symbol;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return String.Concat((char)(crc & 0xFF), (char)(crc >> 8));
        }

        /// <summary>
        /// The data followed by its two check characters.
        /// </summary>
        public static string CRC_make(string data)
        {
            return data + CheckCharacters(data);
        }

        /// <summary>
        /// True when the last two characters are the check characters of the rest.
        /// </summary>
        public static bool CRC_check(string frame)
        {
            return frame.Length >= 2 && frame.Substring(frame.Length - 2) == CheckCharacters(frame.Substring(0, frame.Length - 2));
        }
    }
}
