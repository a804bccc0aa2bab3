// Stand-in for UnityEngine.UI.Image (filled images): the share of the image shown, as a bar shows
// progress.
namespace UnityEngine.UI
{
    public partial class Image
    {
        public float fillAmount = 1f;
    }
}
