// Stand-in for the physics library's contact (FarseerPhysics.Dynamics.Contacts.Contact): passed to OnCollision, holds nothing.
namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
        internal Contact() { }
    }
}
