/*
 * A List of SelectableItem that adds no members of its own.
 */
using System.Collections.Generic;

namespace Domain.selectable
{
    public class SelectableList : List<SelectableItem>
    {
    }
}
