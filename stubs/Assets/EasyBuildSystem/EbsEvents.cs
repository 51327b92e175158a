// Stand-in for the EasyBuildSystem asset's events: what the builder raises while placing.
using System;

namespace EasyBuildSystem.Scripts.Events
{
    public static class EbsEvents
    {
        public static event Action<EbsModeEnum> OnChangedMode;
        public static event Action OnPreviewCreated;
        public static event Action OnPreviewCanceled;

        public static void ChangedMode(EbsModeEnum mode)
        {
            if (OnChangedMode != null)
            {
                OnChangedMode(mode);
            }
        }

        public static void PreviewCreated()
        {
            if (OnPreviewCreated != null)
            {
                OnPreviewCreated();
            }
        }

        public static void PreviewCanceled()
        {
            if (OnPreviewCanceled != null)
            {
                OnPreviewCanceled();
            }
        }
    }
}
