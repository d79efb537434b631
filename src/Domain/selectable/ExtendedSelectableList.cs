/*
 * A subclass of SelectableList that adds no members; ExtendedSelectableListFactory builds
 * instances of it.
 */
namespace Domain.selectable
{
    public class ExtendedSelectableList : SelectableList
    {
    }
}
