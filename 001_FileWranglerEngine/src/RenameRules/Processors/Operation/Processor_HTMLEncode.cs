/*
 * Encodes or decodes a name as HTML or URL text, as the rule sets. The function is built once per
 * processor and kept in the context's store, so later calls reuse it.
 */
using System;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;
using WelmeLio.Core.WEB.Common;
using WelmeLio.Core.WEB.Markup.HTML.Common;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
    public class Processor_HTMLEncode : ProcessorBase
    {
        private readonly EncodingType _encodingType;
        private readonly bool _bEncode;

        public Processor_HTMLEncode(Rule_HTMLEncode rbBuild)
            :
            base(rbBuild)
        {
            _encodingType = rbBuild.Encoding;
            _bEncode = rbBuild.Encode;
        }

        public override string ProcessValue(IProcessorContext processorContext, string strSource)
        {
            if (string.IsNullOrEmpty(strSource))
                return strSource;

            // The store holds the function under this processor and the key "Encoder".
            // CreateEncoder runs only when nothing is stored yet.
            Func<string, string> fEncode = processorContext.Store.GetValue(this, "Encoder",
                CreateEncoder);

            return fEncode(strSource);
        }

        public Func<string, string> CreateEncoder()
        {
            // Starts as an identity function, so any encoding type not handled below returns the
            // name unchanged.
            Func<string, string> fEncode = value => value;

            switch (_encodingType)
            {
                case EncodingType.Html:
                    if (_bEncode)
                    {
                        fEncode = HTMLText.HtmlEncode;
                    }
                    else
                    {
                        // The HTML decoder is an object, and its Decode method is bound here, so
                        // the stored function keeps that one decoder instance.
                        HTMLTextDecoder decoder = new HTMLTextDecoder();
                        fEncode = decoder.Decode;
                    }

                    break;
                case EncodingType.Url:
                    if (_bEncode)
                    {
                        fEncode = URLHelper.UrlEncode;
                    }
                    else
                    {
                        fEncode = URLHelper.UrlDecode;
                    }
                    break;
            }

            return fEncode;
        }
    }
}
