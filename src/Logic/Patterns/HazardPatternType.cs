/*
 * Categories that hazard patterns are grouped by, with explicit values 0 through 5.
 */
namespace AvatarNinja2.Logic.Patterns
{
    enum HazardPatternType
    {
        Easy = 0,
        Medium = 1,
        Hard = 2,
        PowerUp = 3,
        Rest = 4,
        StrongWall = 5
    }
}
