/*
 * Address book demo on NPDisabledFeatureDemo that declares only private state for a contact list:
 * column width, contacts and their pictures, a scroll view, a row height of 150 and a limit of 50
 * rendered contacts.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class AddressBookDemo : NPDisabledFeatureDemo
    {
        #region Private Variables
        
        private     float       m_eachColumnWidth;
        private     AddressBookContact[]        m_contactsInfo;
        private     Texture[]       m_contactPictures;
        private     VoxelBusters.Utility.GUIScrollView  m_contactsScrollView;
        private     float       m_eachRowHeight             = 150f;
        private     int         m_maxContactsToRender       = 50;
        
        #endregion                                                  
    }
}
