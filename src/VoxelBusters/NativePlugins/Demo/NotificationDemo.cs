/*
 * Notification demo on NPDisabledFeatureDemo with an inspector mask of notification types, drawn
 * with EnumMaskField and starting at None, and an empty list of scheduled notification IDs.
 */
using UnityEngine;
using System.Collections;

namespace VoxelBusters.NativePlugins.Demo
{
    using Utility;

    public class NotificationDemo : NPDisabledFeatureDemo
    {
        #region Properties
        
        [SerializeField]
        [EnumMaskField(typeof(NotificationType))]
        private NotificationType m_notificationType         = NotificationType.None;

        private		ArrayList			m_scheduledNotificationIDList		= new ArrayList();
        #endregion
    }
}
