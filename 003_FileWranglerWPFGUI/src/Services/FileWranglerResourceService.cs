/*
 * Holds resources shared across the application: one background processor and the folder where
 * rule sets are stored. Both are created on first use and then cached. As an application scope, it
 * refreshes default values when the application starts.
 */
using FileWrangler.WPFGUI.Contract;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using System;
using System.Linq;

namespace FileWrangler.WPFGUI.Services
{
    public class FileWranglerResourceService : IFileWranglerResourceService
    {
        private Background? _backgroundProcessor = null;

        public Background SharedProcessor
        {
            get
            {
                if (_backgroundProcessor == null)
                {
                    // At least four workers, or one per logical processor when there are more. For
                    // example, 2 processors give 4 workers and 12 give 12.
                    int maximumProcessors = Math.Max(4, Environment.ProcessorCount);
                    // Created on the first read, running at highest thread priority, and handed to
                    // every later caller.
                    _backgroundProcessor = Background.CreatePrivate(
                        System.Threading.ThreadPriority.Highest, maximumProcessors);
                }

                return _backgroundProcessor;
            }
        }

        public void RefreshSettings()
        {
            IAppFacilitiesService appFacilities =
                ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
        }

        public void RefreshDefaultValues()
        {
            IAppFacilitiesService appFacilities =
                ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
        }

        #region IScopeApplication

        void IScopeApplication.InitialiseApplication()
        {
        }

        void IScopeApplication.StartApplication()
        {
            RefreshDefaultValues();
        }

        void IScopeApplication.CloseApplication(Exception? expError)
        {
        }

        #endregion //IScopeApplication


        private string? _ruleSetPath = null;
        public string RuleSetPath
        {
            get
            {
                if (_ruleSetPath == null)
                {
                    var environmentService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
                    // Resolved through the environment service on the first read. The returned
                    // path is then cached for later reads.
                    _ruleSetPath = environmentService.MakeUserSubDirectory("RuleSets");
                }

                return _ruleSetPath!;
            }
        }
    }
}
