/*
 * Stand-in for the data of the RPX sign-in service (RPXLib): the details of one signed-in
 * identity, with the members the shop reads. The service itself is not rebuilt.
 */
namespace RPXLib.Data
{
    public class RPXAuthenticationDetails
    {
        public string Identifier { get; set; }
        public RPXName Name { get; set; }
        public string Gender { get; set; }
        public string PreferredUsername { get; set; }
        public string PhotoUrl { get; set; }
        public string VerifiedEmail { get; set; }
        public string Email { get; set; }
        public RPXAddress Address { get; set; }
        public string PhoneNumber { get; set; }
        public string Birthday { get; set; }
    }

    public class RPXName
    {
        public string Formatted { get; set; }
    }

    public class RPXAddress
    {
        public string Region { get; set; }
    }
}
