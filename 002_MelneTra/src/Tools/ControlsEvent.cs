/*
 * Static WPF and Win32 helpers: a BitmapSource is encoded to JPEG bytes, a TreeView branch is
 * collapsed recursively, and user32 entry points are declared for sending window messages. No
 * state is shared, so the calls can come in any order.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Tools
{
    public class ControlsEvent
    {
        /// <summary>
        /// Used with ReleaseCapture, sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat a
        /// mouse press as a press on the title bar, which starts a window drag.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();

        public static void TEXTBOX_ENTERED(TextBox tb, string text)
        {
        }
        public static void TEXTBOX_LEAVED(TextBox tb, string text)
        {
        }

        public static byte[] ConvertBitmapSourceToByteArray(BitmapSource image)
        {
            byte[] data;
            // JPEG is lossy, so the returned bytes do not reproduce the source pixels exactly.
            BitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                data = ms.ToArray();
            }
            return data;
        }


        public static void CollapseTreeviewItems(TreeView tv, TreeViewItem Item)
        {
            Item.IsExpanded = false;

            foreach (object i in Item.Items)
            {
                // ContainerFromItem returns null for items whose TreeViewItem was never generated,
                // such as those under a branch never expanded, so those items are skipped.
                TreeViewItem o = (TreeViewItem)Item.ItemContainerGenerator.ContainerFromItem(i);

                if (o != null)
                {
                    o.IsExpanded = false;

                    if (o.HasItems)
                    {
                        ControlsEvent.CollapseTreeviewItems(tv, o);
                    }
                }
            }
        }

    }
}
