/*
 * A Frame subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace IxsaVik
{
    public class MyFrame : Frame
    {
        public MyFrame() : base()
        {
            
        }
    }
}
