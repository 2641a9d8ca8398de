/*
 * Remote notification test on NPDisabledFeatureDemo that holds only an inspector mask of
 * notification types, starting at None.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    using Utility;

    public class RemoteNotificationTest : NPDisabledFeatureDemo
    {
        #region Properties
        
        [SerializeField]
        [EnumMaskField(typeof(NotificationType))]
        private NotificationType m_notificationType         = NotificationType.None;
        
        #endregion
    }
}
