/*
 * Sends mail through the SMTP settings in the application config, and turns the first row of a
 * user query result into a User object with its roles. Neither method throws: SendEmail reports
 * any failure as false, and PopulateUserInfo returns null for any missing table, row or column.
 * UserBL.GetUserDetails calls PopulateUserInfo only after it has checked that the first table has
 * rows.
 */
namespace Zalvirex.Project.BusinessLayer
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using System.Net;
    using System.Net.Configuration;
    using System.Net.Mail;
    using ZalviRex.Project.Common;
    using ZalviRex.Project.DataLayer;
    using ZalviRex.Project.Objects;

    /// <summary>
    /// Common business layer
    /// </summary>
    public class CommonBL
    {
        /// <summary>
        /// Only the config section gives the host, credentials and SSL setting, and only fromEmail
        /// and fromName set the sender. Returns true only after Send completes without an
        /// exception.
        /// </summary>
        public static bool SendEmail(string toEmailId, string subject, string messageBody, string fromEmail,string fromName,string smtpServer, string defaultEmail, System.Collections.Generic.List<string> attachments, bool sendAsHtml = false, bool isSendMailtoAdmin = false)
        {
            try
            {
                // If the mailSettings section is absent, smtp is null and the client setup throws;
                // the catch turns that into false.
                System.Net.Configuration.SmtpSection smtp = (System.Net.Configuration.SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                if (isSendMailtoAdmin)
                {
                    // The given recipient is discarded, so an admin copy goes to the sender's own
                    // address.
                    toEmailId = fromEmail;
                }

                // The attachments are disposed on their own too, as Mono's MailMessage.Dispose
                // leaves their files open.
                using (MailMessage message = new MailMessage())
                using (message.Attachments)
                {
                    message.From = new MailAddress(fromEmail, fromName);
                    message.To.Add(toEmailId.Replace(";", ","));
                    message.Subject = subject;
                    message.Body = messageBody;

                    if (attachments != null && attachments.Count > 0)
                    {
                        foreach (string file in attachments)
                        {
                            // Each entry is a file path opened at this point. One missing or
                            // unreadable file aborts the whole send with false.
                            message.Attachments.Add(new Attachment(file));
                        }
                    }

                    if (sendAsHtml)
                    {
                        message.IsBodyHtml = true;
                    }

                    // Both the credential properties are set here, so the result depends on whether
                    // the config flag turns default credentials on. SSL follows the config's enableSsl.
                    using (SmtpClient smtpClient = new SmtpClient(smtp.Network.Host)
                    {
                        UseDefaultCredentials = smtp.Network.DefaultCredentials,
                        Credentials = new NetworkCredential(smtp.Network.UserName, smtp.Network.Password),
                        EnableSsl = smtp.Network.EnableSsl
                    })
                    {
                        // The send is synchronous, and any SMTP error surfaces here as an
                        // exception caught below.
                        smtpClient.Send(message);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Populate User Info
        /// </summary>
        /// <param name="dsUser"></param>
        /// <returns></returns>
        public static User PopulateUserInfo(DataSet dsUser)
        {
            // Every field comes from row 0 of table 0, and any further rows are ignored.
            User objUser = null;
            try
            {
                objUser = new User();
                // A missing column throws ArgumentException, and an empty table throws
                // IndexOutOfRangeException. Either one ends in the null return.
                objUser.UserID = dsUser.Tables[0].Rows[0]["UserID"].ToString();
                objUser.UserName = dsUser.Tables[0].Rows[0]["UserName"].ToString();
                objUser.FirstName = dsUser.Tables[0].Rows[0]["FirstName"].ToString();
                objUser.LastName = dsUser.Tables[0].Rows[0]["LastName"].ToString();
                objUser.EmailId = dsUser.Tables[0].Rows[0]["email"].ToString();
                objUser.Password = dsUser.Tables[0].Rows[0]["Password"].ToString();
                objUser.ConfirmPassword = dsUser.Tables[0].Rows[0]["ConfirmPassword"].ToString();
                objUser.HintQuestion = dsUser.Tables[0].Rows[0]["HintQuestion"].ToString();
                objUser.HintAnswer = dsUser.Tables[0].Rows[0]["HintAnswer"].ToString();
                objUser.Gender = dsUser.Tables[0].Rows[0]["Gender"].ToString();
                objUser.Address = dsUser.Tables[0].Rows[0]["Address"].ToString();
                objUser.Address2 = dsUser.Tables[0].Rows[0]["Address2"].ToString();
                objUser.City = dsUser.Tables[0].Rows[0]["City"].ToString();
                objUser.State = dsUser.Tables[0].Rows[0]["State"].ToString();
                objUser.Country = dsUser.Tables[0].Rows[0]["Country"].ToString();
                objUser.Zipcode = dsUser.Tables[0].Rows[0]["Zipcode"].ToString();
                objUser.Phone = dsUser.Tables[0].Rows[0]["Phone"].ToString();
                objUser.Mobile = dsUser.Tables[0].Rows[0]["Mobile"].ToString();
                objUser.AlternateEmail = dsUser.Tables[0].Rows[0]["AlternateEmail"].ToString();
                objUser.IS_Role = dsUser.Tables[0].Rows[0]["IS_Role"].ToString();
                objUser.ZalviRex_Role = dsUser.Tables[0].Rows[0]["ZalviRex_Role"].ToString();
                objUser.RoleDescription = dsUser.Tables[0].Rows[0]["RoleDescription"].ToString();
                // The flag is true only for the exact, case-sensitive text "YES". "Yes", "Y" or a
                // DBNull all give false.
                objUser.IS_Approved = dsUser.Tables[0].Rows[0]["IS_Approved"].ToString() == "YES" ? true : false;
                objUser.ZalviRex_Approved = dsUser.Tables[0].Rows[0]["ZalviRex_Approved"].ToString() == "YES" ? true : false;
                objUser.Remarks = dsUser.Tables[0].Rows[0]["Remarks"].ToString();
                objUser.SourceType = dsUser.Tables[0].Rows[0]["SourceType"].ToString();
                // Convert.ToInt32 throws on DBNull, so a null No_Projects makes the whole method
                // return null.
                objUser.No_Projects = Convert.ToInt32(dsUser.Tables[0].Rows[0]["No_Projects"]);
                objUser.Status = dsUser.Tables[0].Rows[0]["Status"].ToString();
                // This is set to the approved constant whatever the row holds.
                objUser.LogInValidationInfo = ZalvirexConstants.ZalvirexApproved;
                objUser.TrustToken = dsUser.Tables[0].Rows[0]["TrustToken"].ToString();
                objUser.Environment = dsUser.Tables[0].Rows[0]["Environment"].ToString();
                objUser.UserActivityLogId = dsUser.Tables[0].Rows[0]["UserActivityLogId"].ToString();
                objUser.UserType = dsUser.Tables[0].Rows[0]["UserType"].ToString();
                objUser.IP_Address = dsUser.Tables[0].Rows[0]["IP_Address"].ToString();

                // DBNull.ToString() yields an empty string, so a null email or mobile column
                // leaves the user unverified. Both values must be non-empty.
                if (!string.IsNullOrEmpty(objUser.EmailId) && !string.IsNullOrEmpty(objUser.Mobile))
                {
                    objUser.ZalviRexVerifiedUser = true;
                }
                // A set with only the user table gives a user without roles.
                if (dsUser.Tables.Count > 1 && dsUser.Tables[1].Rows.Count > 0)
                {
                    // Each row of the second table becomes one UserRoles entry. When that table is
                    // absent or empty, userRoles is never assigned here.
                    objUser.userRoles = dsUser.Tables[1].AsEnumerable().Select(a => new UserRoles { RoleValue = a["RoleValue"].ToString(), RoleText = a["RoleText"].ToString() }).ToList();
                }
                return objUser;
            }
            catch (Exception)
            {
                // Callers cannot tell a malformed data set from a missing user, because
                // GetUserDetails also maps both to null.
                return null;
            }
        }
    }
}
