/*
 * Carries a user's category and preset grants as plain properties with no logic. Categories and
 * PresetDesigns use the same CategoriesDesigns item type, and IsPreset on each item is the only
 * field here that tells one kind from the other.
 */
using System.Collections.Generic;

namespace ZalviRex.Project.Objects
{
    public class Preset
    {
        public List<CategoriesDesigns> Categories { get; set; }

        public List<CategoriesDesigns> PresetDesigns { get; set; }

        public string UserId { get; set; }

        public string GrantedCategory { get; set; }

        public string GrantedPreset { get; set; }

        public string UserName { get; set; }

        public string ZalvirexRoleDescription { get; set; }

        public string PresetRoomsAssigned { get; set; }
    }

    public class CategoriesDesigns
    {
        public string Description { get; set; }

        public string ID { get; set; }

        public bool IsPreset { get; set; }

        public string Name { get; set; }

        public string  ItemName { get; set; }
    }
}
