/*
 * Five promotion formats with implicit values, from IMAGE 0 to BADGE 4.
 */
namespace Percent
{
    public enum PromotionType
    {
        IMAGE,
        SLIDE,
        VIDEO,
        PLAYABLE,
        BADGE,
    }
}
