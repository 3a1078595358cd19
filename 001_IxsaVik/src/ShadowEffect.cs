/*
 * A routing effect that carries the shadow radius, colour and X/Y offsets, and resolves to a
 * platform implementation through its fixed effect name.
 */
using Xamarin.Forms;

namespace IxsaVik
{
    public class ShadowEffect : RoutingEffect
    {
        public float Radius{ get; set; }       
        public Color Color{ get; set; }       
        public float DistanceX{ get; set; }       
        public float DistanceY{ get; set; }

        public ShadowEffect() : base("MyCompany.LabelShadowEffect")
        {
            
        }
    }
}
