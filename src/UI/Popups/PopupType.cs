/*
 * Popup kinds, where NoIcon is the variant without an icon.
 */
namespace CYTATOR.Syverio.UI.Popups
{
    public enum PopupType
    {
        Question, Information, Warning, Error, NoIcon
    }
}
