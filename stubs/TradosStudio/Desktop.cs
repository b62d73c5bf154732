// Stand-in for Trados Studio's API (Sdl.Desktop, Sdl.TranslationStudioAutomation, Sdl.ProjectAutomation.FileBased,
// Sdl.LanguageCloud.IdentityApi): the action, the application's projects and the signed-in Language Cloud session.
// A host (the example, a test) sets what Studio would: the projects, the selection and the session.
using System;
using System.Collections.Generic;
using Sdl.Core.Globalization;
using Sdl.Desktop.IntegrationApi;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;

namespace Sdl.Desktop.IntegrationApi
{
    public enum DisplayType
    {
        Default,
        Large
    }

    public abstract class AbstractAction
    {
        // Studio runs the action when its menu item is clicked
        public void Run()
        {
            Execute();
        }

        protected abstract void Execute();
    }
}

namespace Sdl.Desktop.IntegrationApi.Extensions
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Description { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ActionLayoutAttribute : Attribute
    {
        public ActionLayoutAttribute(Type locationType, uint zIndex, DisplayType displayType, string name, bool isSeparator)
        {
            // In this stub only the location type is kept; Studio's attribute also keeps the
            // z-index, display type, name and separator flag, which place the menu item.
            LocationType = locationType;
        }

        public Type LocationType { get; }
    }
}

namespace Sdl.TranslationStudioAutomation.IntegrationApi.Presentation.DefaultLocations
{
    public static class TranslationStudioDefaultContextMenus
    {
        public class ProjectsContextMenuLocation
        {
        }
    }
}

namespace Sdl.TranslationStudioAutomation.IntegrationApi
{
    public class ProjectsController
    {
        public IEnumerable<FileBasedProject> SelectedProjects { get; set; } = new FileBasedProject[0];
        public FileBasedProject CurrentProject { get; set; }
    }

    public class StudioApplication
    {
        private readonly Dictionary<Type, object> _controllers = new Dictionary<Type, object>();

        public T GetController<T>() where T : new()
        {
            if (!_controllers.ContainsKey(typeof(T)))
            {
                _controllers[typeof(T)] = new T();
            }
            return (T)_controllers[typeof(T)];
        }
    }

    public static class SdlTradosStudio
    {
        public static StudioApplication Application { get; } = new StudioApplication();
    }
}

namespace Sdl.ProjectAutomation.Core
{
    public class ProjectInfo
    {
        public Language SourceLanguage { get; set; }
        public Language[] TargetLanguages { get; set; }
    }

    public class ProjectFile
    {
        public ProjectFile(string name, Language language, string localFilePath)
        {
            Name = name;
            Language = language;
            LocalFilePath = localFilePath;
        }

        public string Name { get; }
        public Language Language { get; }
        public string LocalFilePath { get; }
    }

    public class TranslationProviderConfiguration
    {
        public List<TranslationProviderCascadeEntry> Entries { get; } = new List<TranslationProviderCascadeEntry>();
    }

    // named by the plug-in's using alias
    public abstract class Project
    {
    }
}

namespace Sdl.ProjectAutomation.FileBased
{
    public class FileBasedProject
    {
        private readonly ProjectInfo _projectInfo;
        private readonly ProjectFile[] _targetLanguageFiles;
        private readonly TranslationProviderConfiguration _configuration;

        // the stand-in's own: Studio opens a project from its .sdlproj file
        public FileBasedProject(ProjectInfo projectInfo, ProjectFile[] targetLanguageFiles,
            TranslationProviderConfiguration configuration)
        {
            _projectInfo = projectInfo;
            _targetLanguageFiles = targetLanguageFiles;
            _configuration = configuration;
        }

        public ProjectInfo GetProjectInfo() => _projectInfo;
        public ProjectFile[] GetTargetLanguageFiles() => _targetLanguageFiles;
        public TranslationProviderConfiguration GetTranslationProviderConfiguration() => _configuration;
    }
}

namespace Sdl.LanguageCloud.IdentityApi
{
    public class LanguageCloudIdentityApi
    {
        public static LanguageCloudIdentityApi Instance { get; } = new LanguageCloudIdentityApi();

        // the session of the account that Studio is signed in to; null when it is not
        public string AccessToken { get; set; }
    }
}
