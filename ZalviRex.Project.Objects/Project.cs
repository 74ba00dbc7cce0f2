/*
 * Defines the project listing shapes. Projects wraps a list of ZalvirexUserProject along with one
 * user list per manager role, and each project names its managers twice, once by display string
 * and once by int ID. None of these types initialize their lists, so Collaborators, listProjects
 * and the role lists stay null until a caller assigns them. Dates and several flags are kept as
 * strings, so no parsing or range checks happen in these types.
 */
using System;
using System.Collections.Generic;

namespace ZalviRex.Project.Objects
{
    public class ZalvirexUserProject
    {
        public string CreatedBy { get; set; }

        public string CreatedOn { get; set; }

        public string ModifiedOn { get; set; }

        public string Description { get; set; } 

        public string Id { get; set; }

        public string ImageURL { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A string here, while Collaborators.IsActive is a bool, so the two are not directly
        /// comparable.
        /// </summary>
        public string IsActive { get; set; }

        public string Type { get; set; }

        public string PresetId { get; set; }

        public string PresetName { get; set; }      

        public string DesignRevisions { get; set; }

        public string ProjectUrl { get; set; }

        /// <summary>
        /// Set independently of the Collaborators list; nothing here keeps the count equal to that
        /// list's length.
        /// </summary>
        public int CollaboratorCount { get; set; }

        public string SalesManager { get; set; }

        public string StoreManager { get; set; }

        public string StoreEmployee { get; set; }

        public string CatalogManager { get; set; }

        public string PresetManager { get; set; }

        /// <summary>
        /// Each manager ID defaults to 0 when unset, so this type alone cannot tell a 0 ID apart
        /// from a missing manager.
        /// </summary>
        public int SalesManagerID { get; set; }

        public int StoreManagerID { get; set; }

        public int StoreEmployeeID { get; set; }

        public int CatalogManagerID { get; set; }

        public int PresetManagerID { get; set; }

        public List<Collaborators> Collaborators { get; set; }

        public string Action { get; set; }

        public bool IsProjectAccess { get; set; }
    }

    public class Collaborators
    {
        public string ActivationToken { get; set; }

        public string CreatedOn { get; set; }

        public string IntegrationData { get; set; }

        public bool IsActive { get; set; }

        public string CustomData { get; set; }

        public string Role { get; set; }

        public string TempDisplayName { get; set; }

        public string Id { get; set; }

        public string UserId { get; set; }  
    }

    public class Projects
    {
        public List<ZalvirexUserProject> listProjects { get; set; }

        public List<ZalviRexUsers> SalesManagers { get; set; }

        public List<ZalviRexUsers> StoreManagers { get; set; }

        public List<ZalviRexUsers> StoreEmployees { get; set; }

        public List<ZalviRexUsers> CatalogManagers { get; set; }

        public List<ZalviRexUsers> PresetManagers { get; set; }   
    
        public string UserRoleId { get; set; }

        /// <summary>
        /// Typed int rather than bool, and defaults to 0 when unset.
        /// </summary>
        public int IsProjectView { get; set; }

        public bool ISFromToDatesEmpty { get; set; }

        public string LoggedInUserID { get; set; }

        public string IsRequestedUrl { get; set; }
        
    }

    /// <summary>
    /// UserId is a string here, unlike the int manager IDs on ZalvirexUserProject, so matching them
    /// needs a conversion.
    /// </summary>
    public class ZalviRexUsers
    {
        public string UserName { get; set; }

        public string UserId { get; set; }

    }
}
