/*
 * Stand-in for the RPX sign-in service, which is not rebuilt: it turns the token that its widget
 * posts into the details of one identity. The same token always gives the same identity, and an
 * empty token is refused (null).
 */
namespace RPXLib
{
    using RPXLib.Data;

    public class RPXService
    {
        public RPXAuthenticationDetails GetAuthenticationDetails(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                return null;
            }
            return new RPXAuthenticationDetails
            {
                Identifier = "rpx:" + token,
                Name = new RPXName { Formatted = "Cliente " + token },
                PreferredUsername = token,
                Email = token + "@rpx.pt",
                Address = new RPXAddress { Region = "Lisboa" }
            };
        }
    }
}
