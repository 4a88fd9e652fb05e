/*
 * Lists the vertical placements the AdView constructor takes for its valign argument.
 */
namespace RENSATO.WP8.AdMob
{
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch

    }
}
