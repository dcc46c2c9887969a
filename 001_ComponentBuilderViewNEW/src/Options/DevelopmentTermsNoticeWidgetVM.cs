/*
 * Options tab titled "Notice" whose Apply changes nothing and returns false, so applying it never
 * requests an application restart.
 */
using SIMULTAN.Plugins;
using SIMULTAN.UI;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.Options
{
    public class DevelopmentTermsNoticeWidgetVM : BaseOptionsWidgetVM
    {
        public DevelopmentTermsNoticeWidgetVM(IServicesProvider serviceProvider) : base("Notice", serviceProvider)
        {
        }

        public override bool Apply()
        {
            return false;
        }
    }
}
