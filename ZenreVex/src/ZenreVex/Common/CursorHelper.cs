using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System;

namespace ZenreVex.Common
{
    public class CursorHelper
    {
        static Cursor handCursor = null;

        public static Cursor HandCursor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Read from Cursor1.cur in the application folder on first use and shared
                // afterwards.
                if (handCursor == null)
                    handCursor = new Cursor(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cursor1.cur"));
                return handCursor;
            }
        }

        /// <summary>
        /// System.Windows.Cursor only supports the older cursor format ".cur" rather than the 
        /// more common "*.ico" format. However, we can use a combination of .NET and native methods 
        /// to load the alternative cursor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Stream GetCursorFromICO(Uri uri, byte hotspotx, byte hotspoty)
        {
            Stream str = null;
            byte[] data = null;

            if (str == null)
            {
                str = Application.GetResourceStream(uri).Stream;
                data = new byte[str.Length];
                str.Read(data, 0, (int)str.Length);
            }

            MemoryStream mstr = new MemoryStream();
            // Byte 2 is the image type in the file header; 2 turns the icon into a cursor.
            data[2] = 0x2;
            // hotspotx is the x position of the cursor hotspot.
            data[10] = hotspotx;
            // hotspoty is the y position of the cursor hotspot.
            data[12] = hotspoty;
            // Writes the whole file back with only the type and hotspot bytes changed.
            mstr.Write(data, 0, (int)str.Length);
            mstr.Position = 0;
            return mstr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Stream GetCURFromICOAlternativeMethod(Uri uri, byte hotspotx, byte hotspoty)
        {
            // Loading Actual Icon file to stream
            var str = Application.GetResourceStream(uri).Stream;

            // Sized to the whole file; reused below for the 4 dimension bytes and then for the
            // rest.
            var data = new byte[str.Length];

            // Our destination stream, which will hold our processed byte array of a .CUR file
            var mstr = new MemoryStream();

            // https://en.wikipedia.org/wiki/ICO_(file_format)

            // Write ICONDIR structure

            // 0-1 reserved, 0
            mstr.WriteByte(0);
            mstr.WriteByte(0);

            // 2-3 image type, 2 for cur, 1 for ico
            mstr.WriteByte(0x02);
            mstr.WriteByte(0);

            // 4-5 number of images
            mstr.WriteByte(1);
            mstr.WriteByte(0);

            // Write ICONDIRENTRY structure

            // Move the input stream to the position that contains image dimensions

            // 6-9 image dimensions
            str.Position = 6;
            str.Read(data, 0, 4);
            mstr.Write(data, 0, 4);

            // write out our hotspot values
            mstr.WriteByte(hotspotx);
            mstr.WriteByte(0);
            mstr.WriteByte(hotspoty);
            mstr.WriteByte(0);

            // Skip the icon's planes and bit count fields
            str.Position += 4;

            // The output already holds 6 header bytes, 4 dimension bytes and 4 hotspot bytes, so
            // the input from offset 14 is copied as is; a 1000-byte icon gives 986 more.
            var remains = (int)str.Length - 14;
            str.Read(data, 0, remains);
            mstr.Write(data, 0, remains);
            mstr.Position = 0;

            // Return our comverted *.ICO file as stream :)
            return mstr;
        }

        /// <summary>
        /// By default WPF doesn't allow creation of a cursor from a .ico file, so we need to first convert it to a .cur file
        /// before we are able to create a mouse cursor from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Cursor GetCursorFromUri(string uriPath)
        {
            // The path must be an absolute URI; a relative one makes Uri throw UriFormatException.
            var uri16 = new Uri(uriPath);

            // The hotspot is the pixel that marks the pointer position, here 15,15 from the top
            // left.
            return new Cursor(GetCURFromICOAlternativeMethod(uri16, 15, 15));
        }
    }
}
