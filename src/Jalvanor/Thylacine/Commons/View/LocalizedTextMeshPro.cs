/*
 * Shows a localized string on the sibling TextMeshPro, refreshing it when enabled, on each
 * LanguageManager.OnChange while enabled, and whenever the key, arguments or a style flag is
 * assigned through its properties. UpdateText looks up the key's value, fills in args when any are
 * present, then applies caps and the bold, italic and underline rich-text tags before writing the
 * result to the component.
 */
using System;
using System.Text;
using Jalvanor.Thylacine.Commons.Managers;
using TMPro;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.View
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(TextMeshPro))]
    public class LocalizedTextMeshPro : MonoBehaviour
    {
        [SerializeField]
        protected String key;
        [SerializeField]
        protected String[] args;
        [SerializeField]
        protected bool caps = false;
        [SerializeField]
        protected bool bold = false;
        [SerializeField]
        protected bool italic = false;
        [SerializeField]
        protected bool underlined = false;

        /// <summary>
        /// Filled in Start or lazily by TextMeshObj; OnEnable runs before Start, so code that
        /// renders must go through TextMeshObj.
        /// </summary>
        protected TextMeshPro textMesh;

        private void Start()
        {
            textMesh = gameObject.GetComponent<TextMeshPro>();
        }
        
        protected void OnEnable()
        {
            LanguageManager.OnChange += UpdateText;
            // Renders at once on enable, before Start has cached textMesh.
            UpdateText();
        }

        protected void OnDisable()
        {
            LanguageManager.OnChange -= UpdateText;
        }

        public void UpdateText()
        {
            String formattedText;

            //Texts with parameters
            if (args != null && args.Length > 0)
            {
                StringBuilder builder = new StringBuilder();
                // Placeholders are replaced by position: "Level {0} of {1}" with args ["3","10"]
                // gives "Level 3 of 10"; an index past the end of args throws FormatException.
                builder.AppendFormat(Text, args);
                formattedText = builder.ToString();

                if (caps)
                {
                    // ToUpper uses the current culture, and runs before tags are added so the tag
                    // names are not changed.
                    formattedText = formattedText.ToUpper();
                }

                if (bold)
                {
                    // Tags nest in the order bold, italic, underline, so "Hi" with all three
                    // becomes "<u><i><b>Hi</b></i></u>".
                    formattedText = "<b>" + formattedText + "</b>";
                }

                if (italic)
                {
                    formattedText = "<i>" + formattedText + "</i>";
                }

                if (underlined)
                {
                    formattedText = "<u>" + formattedText + "</u>";
                }
            }
            else
            {
                // Without args the value is used as is, so braces in it are not treated as
                // placeholders.
                formattedText = Text;

                if (caps)
                {
                    formattedText = formattedText.ToUpper();
                }

                if (bold)
                {
                    formattedText = "<b>" + formattedText + "</b>";
                }

                if (italic)
                {
                    formattedText = "<i>" + formattedText + "</i>";
                }

                if (underlined)
                {
                    formattedText = "<u>" + formattedText + "</u>";
                }
            }

            TextMeshObj.text = formattedText;
        }

        public void SetKey(String pKey, params String[] pArgs)
        {
            // The key is written to the field without refreshing, so the Args setter below
            // triggers a single update covering both; calling with no extra arguments passes an
            // empty array, which selects the unformatted branch.
            key = pKey;
            Args = pArgs;
        }

        public String Key
        {
            get { return key; }

            set
            {
                key = value;
                UpdateText();
            }
        }

        public String[] Args
        {
            get { return args; }
            set
            {
                args = value;
                UpdateText();
            }
        }

        public String Text
        {
            get { return LanguageManager.Singleton.GetValue(Key); }
        }

        public TextMeshPro TextMeshObj
        {
            get
            {
                // Fetches the component on first use when Start has not run yet.
                if (textMesh == null)
                {
                    textMesh = gameObject.GetComponent<TextMeshPro>();
                }

                return textMesh;
            }
        }

        public bool Caps
        {
            set
            {
                // Each style setter re-renders immediately, so setting several flags renders once
                // per flag.
                caps = value;
                UpdateText();
            }

            get { return caps; }
        }
        
        public bool Bold
        {
            set
            {
                bold = value;
                UpdateText();
            }

            get { return bold; }
        }
        
        public bool Italic
        {
            set
            {
                italic = value;
                UpdateText();
            }

            get { return italic; }
        }
        
        public bool Underlined
        {
            set
            {
                underlined = value;
                UpdateText();
            }

            get { return underlined; }
        }
    }
}
