/*
 * Service contract that exposes a shared Background object and a rule-set path string, plus two
 * refresh operations that implementers define.
 */
using System;


using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.WPFGUI.Resource;

namespace FileWrangler.WPFGUI.Contract
{
    public interface IFileWranglerResourceService : IService
    {
        Background SharedProcessor { get; }
        String RuleSetPath { get; }

        void RefreshSettings();
        void RefreshDefaultValues();
    }
}
