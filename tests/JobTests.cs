/*
 * Runs each business job end to end through AspNetHost.Call, naming the job as a string and
 * passing arguments that go across as JSON. Each test creates its own users through SignUp, which
 * calls SetUserInfo and then GetUserDetails, so that tests sharing one database never touch each
 * other's rows. Assertions check both the value a job returns and what a later job reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalviRex.Project.Objects;

namespace ZalviRex.Tests
{
    /// <summary>
    /// The jobs of ../shared/JOBS.md against the MariaDB database that .ci/run starts.
    /// </summary>
    public class JobTests
    {
        internal static string NewEmail()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) makes every address unique, even
            // across runs against the same database.
            return "u" + Guid.NewGuid().ToString("N") + "@zalvirex.test";
        }

        /// <summary>
        /// Signs a new user up (with the role given) and signs them in.
        /// </summary>
        internal static User SignUp(string role = null)
        {
            string email = NewEmail();
            // Asserting true here stops a failed sign-up at once, rather than later at a null
            // user. UserName is set to the email so it is unique as well.
            Assert.True(AspNetHost.Call<bool>("SetUserInfo", new User { EmailId = email, Password = "secret", FirstName = "Ann", LastName = "Lee", UserName = email, ZalviRex_Role = role }));
            // The signed-in user carries the UserID, TrustToken and UserActivityLogId that later
            // calls depend on.
            return SignIn(email, "secret");
        }

        private static User SignIn(string email, string password)
        {
            // The null first argument is passed by position and reaches GetUserDetails as JSON
            // null. The tests expect a null user back when the password is wrong.
            return AspNetHost.Call<User>("GetUserDetails", null, new SignIn { EmailId = email, Password = password });
        }

        [Fact]
        public void SignUpRefusesARegisteredEmailAndSavesAProfile()
        {
            User user = SignUp();
            // A second sign-up with an email already registered, and no UserID, is expected to
            // return false.
            Assert.False(AspNetHost.Call<bool>("SetUserInfo", new User { EmailId = user.EmailId, Password = "other" }));

            user.City = "Pune";
            // Passing back the signed-in user, with its UserID, is expected to save the profile
            // rather than refuse a duplicate.
            Assert.True(AspNetHost.Call<bool>("SetUserInfo", user));

            User saved = AspNetHost.Call<User>("UserBL.GetUserDetails", user.UserID, new SignIn());
            Assert.Equal("Pune", saved.City);
            // The stored password is still "secret" after the save, so the profile update is
            // expected to leave the password alone.
            Assert.Equal("secret", saved.Password);
        }

        [Fact]
        public void SignInNeedsThePasswordAndIsLogged()
        {
            User user = SignUp();

            Assert.NotEmpty(user.UserActivityLogId);
            Assert.Equal("Approved", user.LogInValidationInfo);
            // UserBL.GetUserDetails with a null id and email plus password is expected to find the
            // same user.
            Assert.Equal(user.UserID, AspNetHost.Call<User>("UserBL.GetUserDetails", null, new SignIn { EmailId = user.EmailId, Password = "secret" }).UserID);
            Assert.Null(SignIn(user.EmailId, "wrong"));
        }

        [Fact]
        public void GoogleSignInRegistersAnUnknownEmail()
        {
            // SourceType "Google" with no password; the first call is expected to register the
            // user and the second to sign the same user in.
            SignIn google = new SignIn { EmailId = NewEmail(), SourceType = "Google", FirstName = "Gus", UserName = "gus" };

            User registered = AspNetHost.Call<User>("GetUserDetails", null, google);
            User signedIn = AspNetHost.Call<User>("GetUserDetails", null, google);

            Assert.Equal("gus", registered.UserName);
            Assert.Equal(registered.UserID, signedIn.UserID);
            Assert.NotEmpty(signedIn.UserActivityLogId);
        }

        [Fact]
        public void TrustTokenGivesTheSession()
        {
            User user = SignUp();

            SessionDTO session = AspNetHost.Call<SessionDTO>("GetUserDataByTrustToken", user.TrustToken);

            Assert.Equal(user.UserID, session.UserId);
            Assert.Empty(session.Roles);
            // A random GUID matches no token, so no session is expected.
            Assert.Null(AspNetHost.Call<SessionDTO>("GetUserDataByTrustToken", Guid.NewGuid().ToString()));
        }

        [Fact]
        public void UserIdGivesTheSession()
        {
            // The role is stored as the id "2", and the session is expected to list it by name as
            // SALES MANAGER.
            User user = SignUp("2");

            // Of the four strings after the id, the test checks only that "state" comes back as
            // CustomData. BearerToken is expected to equal the user's TrustToken.
            SessionDTO session = AspNetHost.Call<SessionDTO>("GetUserByUserId", user.UserID, "state", "provider", "/", "key");

            Assert.Equal(user.TrustToken, session.BearerToken);
            Assert.Equal("state", session.CustomData);
            Assert.Equal(new[] { "SALES MANAGER" }, session.Roles);
        }

        [Fact]
        public void CheckUserTellsAStoredUserFromAnUnknownId()
        {
            User user = SignUp();

            SessionDTO stored = AspNetHost.Call<SessionDTO>("CheckUser", user.UserID);
            // "999999999" is an id that no test user is expected to hold.
            SessionDTO unknown = AspNetHost.Call<SessionDTO>("CheckUser", "999999999");

            Assert.Equal((int)ReturnCode.Success, stored.ReturnCode);
            Assert.Equal(user.UserID, stored.UserId);
            Assert.Equal((int)ReturnCode.Failure, unknown.ReturnCode);
        }

        [Fact]
        public void IsAuthrisedNamesTheHolderOfAToken()
        {
            User user = SignUp();

            Assert.Equal(user.UserID, AspNetHost.Call<string>("UserBL.IsAuthrised", user.TrustToken));
            Assert.Null(AspNetHost.Call<string>("UserBL.IsAuthrised", Guid.NewGuid().ToString()));
        }

        [Fact]
        public void ProfileOfAUser()
        {
            User user = SignUp();

            UserProfileDTO profile = AspNetHost.Call<UserProfileDTO>("GetUserDetailsByUserId", user.UserID);

            Assert.Equal(user.EmailId, profile.Email);
            Assert.Equal(user.UserName, profile.UserName);
            Assert.Empty(profile.Roles);
        }

        [Fact]
        public void ListOfUsersHoldsEachUser()
        {
            User first = SignUp(), second = SignUp("3");

            List<User> users = AspNetHost.Call<List<User>>("GetListOfUsers");

            // A user signed up with no role is expected to list as USER, and role id "3" as STORE
            // MANAGER.
            Assert.Equal("USER", users.Single(u => u.UserID == first.UserID).ZalviRex_Role);
            Assert.Equal("STORE MANAGER", users.Single(u => u.UserID == second.UserID).ZalviRex_Role);
            // SignUp has just signed the first user in, so a sign-in within seven days is
            // expected.
            Assert.Equal("YES", users.Single(u => u.UserID == first.UserID).Logged_in7Days);
        }

        /// <summary>
        /// Builds three projects: one created by the viewer, one created by the creator and shared
        /// with the collaborator, and one created by the creator alone. CreatedBy holds user ids on
        /// the way in; the tests expect user names on the way out.
        /// </summary>
        private static Projects ProjectsPage(User creator, User collaborator, User viewer, string loggedInUserId, string roleId)
        {
            // Each project gets a fresh GUID id, IsActive "true" and a bare image file name.
            Func<string, ZalvirexUserProject> project = (createdBy) => new ZalvirexUserProject { Id = Guid.NewGuid().ToString(), CreatedBy = createdBy, IsActive = "true", ImageURL = "room.png" };
            ZalvirexUserProject shared = project(creator.UserID);
            // CollaboratorCount is set to 1 to match the one-entry Collaborators list.
            shared.CollaboratorCount = 1;
            shared.Collaborators = new List<Collaborators> { new Collaborators { UserId = collaborator.UserID } };
            return AspNetHost.Call<Projects>("ProjectDetails", new Projects
            {
                listProjects = new List<ZalvirexUserProject> { project(viewer.UserID), shared, project(creator.UserID) },
                LoggedInUserID = loggedInUserId,
                UserRoleId = roleId,
                IsRequestedUrl = "PROD"
            });
        }

        [Fact]
        public void ProjectsShowOnlyToCreatorCollaboratorsAndRolesOneAndTwo()
        {
            // Only the collaborator has role "2".
            User creator = SignUp(), collaborator = SignUp("2"), viewer = SignUp();

            // Role "5" with the viewer's id is expected to show only the viewer's own project.
            // Role "6" with the collaborator's id is expected to show only the shared project.
            // Role "2" is expected to show all three, whoever is signed in.
            Projects forViewer = ProjectsPage(creator, collaborator, viewer, viewer.UserID, "5");
            Projects forCollaborator = ProjectsPage(creator, collaborator, viewer, collaborator.UserID, "6");
            Projects forSalesManagers = ProjectsPage(creator, collaborator, viewer, viewer.UserID, "2");

            Assert.Equal(viewer.UserName, Assert.Single(forViewer.listProjects).CreatedBy);
            ZalvirexUserProject shared = Assert.Single(forCollaborator.listProjects);
            Assert.Equal(creator.UserName, shared.CreatedBy);
            // The collaborator holds role 2 and is expected to be named as SalesManager. No store
            // manager exists, so StoreManager is expected to read "Not Assigned".
            Assert.Equal(collaborator.UserName, shared.SalesManager);
            Assert.Equal("Not Assigned", shared.StoreManager);
            // IsActive "true" is expected back as "Active", and the bare file name as a full image
            // URL.
            Assert.Equal("Active", shared.IsActive);
            Assert.Equal("http://localhost/zalvirex/images/room.png", shared.ImageURL);
            Assert.Equal(3, forSalesManagers.listProjects.Count);
            // The SalesManagers list is expected to hold the role-2 collaborator, even on the
            // viewer's page.
            Assert.Contains(forViewer.SalesManagers, u => u.UserId == collaborator.UserID);
        }

        [Fact]
        public void PresetsGrantedAreReadBack()
        {
            User user = SignUp();

            // The first call grants categories and a preset; the second, with only UserId set,
            // reads the grants back.
            AspNetHost.Call<Preset>("PresetDesignDetails", new Preset { UserId = user.UserID, GrantedCategory = "1,2", GrantedPreset = "9", PresetRoomsAssigned = "kitchen" });
            Preset preset = AspNetHost.Call<Preset>("PresetDesignDetails", new Preset { UserId = user.UserID });

            // "1,2" is expected to come back with a trailing comma.
            Assert.Equal("1,2,", preset.GrantedCategory);
            Assert.Equal("9", preset.GrantedPreset);
            Assert.Equal(user.UserName, preset.UserName);
            // The granted preset is also expected to appear in the profile as the SelectedPreset
            // property.
            Assert.Equal("9", AspNetHost.Call<UserProfileDTO>("GetUserDetailsByUserId", user.UserID).ProfileProperties.Single(p => p.Name == "SelectedPreset").Value);
        }

        [Fact]
        public void LogOutClosesTheSignIn()
        {
            User user = SignUp();

            Assert.True(AspNetHost.Call<bool>("LogOut", user));

            // SignUp signed in exactly once, so the user has a single activity row, and LogOut is
            // expected to have filled its log-out time.
            UserActivityLog activity = Assert.Single(AspNetHost.Call<List<UserActivityLog>>("GetListOfUserActivity", user.UserID));
            Assert.NotEmpty(activity.LoggedOutDateTime);
        }

        [Fact]
        public void ActivityListsEachSignIn()
        {
            User user = SignUp();
            SignIn(user.EmailId, "secret");

            List<UserActivityLog> activity = AspNetHost.Call<List<UserActivityLog>>("GetListOfUserActivity", user.UserID);

            // Two sign-ins (one in SignUp, one here) are expected to give two rows, neither with a
            // log-out time.
            Assert.Equal(2, activity.Count);
            Assert.All(activity, a => Assert.Equal(user.UserID, a.UserId));
            Assert.All(activity, a => Assert.Empty(a.LoggedOutDateTime));
        }

        [Fact]
        public void ChangePasswordNeedsTheOldOne()
        {
            User user = SignUp();

            // A wrong old password is expected to fail, and the old password still works
            // afterwards.
            Assert.False(AspNetHost.Call<bool>("ChangePassword", new User { UserID = user.UserID, OldPassword = "wrong", NewPassword = "fresh" }));
            Assert.NotNull(SignIn(user.EmailId, "secret"));
            Assert.True(AspNetHost.Call<bool>("ChangePassword", new User { UserID = user.UserID, OldPassword = "secret", NewPassword = "fresh" }));
            // After a successful change, only the new password is expected to sign in.
            Assert.Null(SignIn(user.EmailId, "secret"));
            Assert.NotNull(SignIn(user.EmailId, "fresh"));
        }
    }
}
