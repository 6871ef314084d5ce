/*
 * Declares a class exposing one static, internally settable ApplicationDeployment object.
 */
namespace System.Deployment
{
    internal class Application
    {
        public static object ApplicationDeployment
        {
            get;
            internal set;
        }

        public Application()
        {
        }
    }
}
