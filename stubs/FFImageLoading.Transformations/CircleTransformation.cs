// Stand-in for FFImageLoading.Transformations (not served here): the transformation the XAML adds
// to a CachedImage; the headless screen draws nothing, so it only names the shape.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : Work.ITransformation
    {
        public string Key => "circle";
    }
}

// The app imports these namespaces of the package without using a type from them.
namespace FFImageLoading { internal static class NamespaceMarker { } }
namespace FFImageLoading.Cache { internal static class NamespaceMarker { } }
