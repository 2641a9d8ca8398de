/*
 * Media library demo on NPDisabledFeatureDemo with inspector fields for a direct video URL, a
 * YouTube video ID, a Vimeo player HTML asset and a Vimeo video ID, plus an image-editing flag
 * that starts true.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class MediaLibraryDemo : NPDisabledFeatureDemo
    {
        #region Properties
        
        [SerializeField]
        [Header("Video Section")]
        [Tooltip("This needs to be direct link to the video file. ex: http://www.google.com/video.mp4")]
        private     string                  m_videoURL;
        [SerializeField]
        private     string                  m_youtubeVideoID;
        [SerializeField]
        private     TextAsset               m_vimeoPlayerHTML;
        [SerializeField]
        private     string                  m_vimeoVideoID;
        
        private     bool                    m_canEditImages                         = true;

        #endregion
    }
}
