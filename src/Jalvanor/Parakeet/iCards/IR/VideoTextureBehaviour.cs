/*
 * Draws the Vuforia camera image as a Unity UI graphic instead of letting the renderer paint it as
 * the background. Start registers with the QCARBehaviour and turns off the renderer's own
 * background drawing. Whenever the video configuration changes, Update builds a fresh texture,
 * hands it to the renderer, reads the new sizes and marks the mesh dirty. OnFillVBO then builds
 * one quad covering only the image area of that texture, and OnDestroy restores background
 * drawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet.iCards.IR {
    public class VideoTextureBehaviour : MaskableGraphic, IVideoBackgroundEventHandler {

        [SerializeField]
        Rect uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

        // FIELDS:
        private QCARRenderer.VideoTextureInfo textureInfo;
        private Texture2D texture;
        /// <summary>
        /// Set by Start and by OnVideoBackgroundConfigChanged, and cleared by Update once a texture
        /// has been built for the new configuration.
        /// </summary>
        private bool videoBgConfigChanged;

        public event Action TextureChanged;

        [SerializeField]
        bool preserveAspect = true;
        public bool PreserveAspect {
            get { return preserveAspect; }
            set {
                if (preserveAspect.Equals(value))
                    return;

                preserveAspect = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// When true, and preserveAspect is on, the image covers the whole rect and may overflow
        /// it; when false, a wider image is letterboxed inside the rect.
        /// </summary>
        [SerializeField]
        bool envelope = true;
        public bool Envelope {
            get { return envelope; }
            set {
                if (envelope.Equals(value))
                    return;

                envelope = value;
                SetVerticesDirty();
            }
        }

        public float AspectRatio {
            get {
                // Uses the texture size, not the image size; if the height rounds to zero, the
                // float division gives infinity or NaN instead of throwing.
                int width = Mathf.RoundToInt(textureInfo.textureSize.x * uvRect.width);
                int height = Mathf.RoundToInt(textureInfo.textureSize.y * uvRect.height);

                return (float)width / (float)height;
            }
        }

        public override Texture mainTexture {
            get { return texture == null ? s_WhiteTexture : texture; }
        }

        public Rect UVRect {
            get { return uvRect; }
            set {
                if (uvRect == value)
                    return;

                uvRect = value;
                SetVerticesDirty();
            }
        }

        protected override void Start() {
            base.Start();

            QCARBehaviour qar = (QCARBehaviour)FindObjectOfType(typeof(QCARBehaviour));
            if (qar) {
                qar.RegisterVideoBgEventHandler(this);

                // Disabling and re-enabling the behaviour runs its OnDisable and OnEnable again
                // when background info is not yet available.
                if (!QCARRenderer.Instance.IsVideoBackgroundInfoAvailable()) {
                    qar.enabled = false;
                    qar.enabled = true;
                }
            }

            // The renderer no longer draws the camera feed itself; OnDestroy turns this back on
            // and clears the texture.
            QCARRenderer.Instance.DrawVideoBackground = false;
            videoBgConfigChanged = true;
        }

        private void Update() {
            if (videoBgConfigChanged && QCARRenderer.Instance.IsVideoBackgroundInfoAvailable()) {
                CreateAndSetVideoTexture();

                textureInfo = QCARRenderer.Instance.GetVideoTextureInfo();

                // Rebuilding both vertices and material makes OnFillVBO use the new sizes and the
                // graphic pick up the new mainTexture.
                SetVerticesDirty();
                SetMaterialDirty();

                if (TextureChanged != null)
                    TextureChanged();

                videoBgConfigChanged = false;
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            QCARBehaviour qar = (QCARBehaviour)FindObjectOfType(typeof(QCARBehaviour));
            if (qar) {
                qar.UnregisterVideoBgEventHandler(this);
            }

            QCARRenderer.Instance.DrawVideoBackground = true;
            QCARRenderer.Instance.SetVideoBackgroundTexture(null);
            if (texture != null) {
                Destroy(texture);
            }
        }

        public override void SetNativeSize() {
            Texture texture = mainTexture;
            if (texture != null) {
                int width = Mathf.RoundToInt(textureInfo.textureSize.x * uvRect.width);
                int height = Mathf.RoundToInt(textureInfo.textureSize.y * uvRect.height);

                // Collapsing the anchors to one point makes sizeDelta the actual size, here the
                // texture size scaled by uvRect.
                rectTransform.anchorMax = rectTransform.anchorMin;
                rectTransform.sizeDelta = new Vector2(width, height);
            }
        }

        private void CreateAndSetVideoTexture() {
            if (texture != null) {
                Destroy(texture);
            }

            // The 0×0 texture is handed to SetVideoBackgroundTexture; the earlier one is destroyed
            // first, so each configuration change leaves only one texture alive.
            texture = new Texture2D(0, 0, TextureFormat.RGB565, false);
            texture.filterMode = FilterMode.Bilinear;
            texture.wrapMode = TextureWrapMode.Clamp;

            if (!QCARRenderer.Instance.SetVideoBackgroundTexture(texture))
                Debug.Log("Failed to setVideoBackgroundTexture " + texture.GetNativeTextureID());
        }

        protected override void OnFillVBO(List<UIVertex> vbo) {
            Texture texture = mainTexture;

            if (texture != null) {
                int imageWidth = Mathf.RoundToInt(textureInfo.imageSize.x * uvRect.width);
                int imageHeight = Mathf.RoundToInt(textureInfo.imageSize.y * uvRect.height);

                // Odd image sizes are rounded up by one, so a 641-pixel width gives 642 and the
                // quad spans 641/642 of the rect; even sizes give a full span.
                int evenImageWidth = ((imageWidth & 1) == 0) ? imageWidth : (imageWidth + 1);
                int evenImageHeight = ((imageHeight & 1) == 0) ? imageHeight : (imageHeight + 1);
                Vector4 v = new Vector4(0.0f, 0.0f, imageWidth / (float)evenImageWidth, imageHeight / (float)evenImageHeight);

                Rect r = GetPixelAdjustedRect();

                // Example with a 100×100 rect and a 640×480 image (ratio 1.33). Without envelope,
                // height becomes 75 and y moves by 25 times the pivot. With envelope, the last
                // branch makes width 133.3 and x moves by -33.3 times the pivot. A narrower image
                // takes the middle branch and grows taller than the rect.
                if (preserveAspect) {
                    float imageRatio = (float)imageWidth / (float)imageHeight;
                    float cellRatio = r.width / r.height;

                    if ((imageRatio > cellRatio) && (!envelope)) {
                        float oldHeight = r.height;
                        r.height = r.width * (1 / imageRatio);
                        r.y += (oldHeight - r.height) * rectTransform.pivot.y;
                    } else if (cellRatio > imageRatio) {
                        float oldHeight = r.height;
                        r.height = r.width / imageRatio;
                        r.y += (oldHeight - r.height) * rectTransform.pivot.y;
                    } else {
                        float oldWidth = r.width;
                        r.width = r.height * imageRatio;
                        r.x += (oldWidth - r.width) * rectTransform.pivot.x;
                    }
                }

                // Turns the unit fractions in v into rect coordinates, giving the quad's left,
                // bottom, right and top edges.
                v = new Vector4(r.x + r.width * v.x, r.y + r.height * v.y, r.x + r.width * v.z, r.y + r.height * v.w);


                // The camera image fills only part of the texture, so the UVs are scaled by image
                // size over texture size to sample just that part.
                float texCoordScaleX = textureInfo.imageSize.x / (float)textureInfo.textureSize.x;
                float texCoordScaleY = textureInfo.imageSize.y / (float)textureInfo.textureSize.y;

                Debug.Log(string.Format("texture width = {0}, texture height = {1} | img width = {2}, img height = {3}", imageWidth, imageHeight, textureInfo.imageSize.x, textureInfo.imageSize.y));

                vbo.Clear();

                UIVertex vert = UIVertex.simpleVert;
                vert.position = new Vector2(v.x, v.y);
                vert.uv0 = new Vector2(uvRect.xMin * texCoordScaleX, uvRect.yMin * texCoordScaleY);
                vert.color = color;
                vbo.Add(vert);

                vert.position = new Vector2(v.x, v.w);
                vert.uv0 = new Vector2(uvRect.xMin * texCoordScaleX, uvRect.yMax * texCoordScaleY);
                vert.color = color;
                vbo.Add(vert);

                vert.position = new Vector2(v.z, v.w);
                vert.uv0 = new Vector2(uvRect.xMax * texCoordScaleX, uvRect.yMax * texCoordScaleY);
                vert.color = color;
                vbo.Add(vert);

                vert.position = new Vector2(v.z, v.y);
                vert.uv0 = new Vector2(uvRect.xMax * texCoordScaleX, uvRect.yMin * texCoordScaleY);
                vert.color = color;
                vbo.Add(vert);
            }
        }

        public void OnVideoBackgroundConfigChanged() {
            // Only sets the flag; the texture is rebuilt on the next Update once background info
            // is available.
            videoBgConfigChanged = true;
        }
    }
}
