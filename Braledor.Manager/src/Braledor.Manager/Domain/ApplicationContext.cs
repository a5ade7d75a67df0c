/*
 * Registers DataHandler once in the SimpleIoc container, installed as the service locator's
 * provider, inside the static constructor, so DataHandlerInstance can resolve it from the locator
 * on every access.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace Braledor.Manager.Domain
{
    public class ApplicationContext
    {
        static ApplicationContext()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<DataHandler>();
        }
        public DataHandler DataHandlerInstance { get { return ServiceLocator.Current.GetInstance<DataHandler>(); } }

        public const string MemberData = "HealthCareMemberData";
        public ApplicationContext()
        {
        }

        public static void Cleanup()
        {
        }
    }
}
