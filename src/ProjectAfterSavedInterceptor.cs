/*
 * Provides a do-nothing project after-save hook that receives both the previous and the saved
 * project.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.Entities;

namespace GALREVAN.ProjectManagement.BusinessPlugins
{
    public class ProjectAfterSavedInterceptor : IProjectAfterSavedInterceptor
    {
        /// <summary>
        /// Ignores both project versions and returns a completed task; a subclass can override it
        /// to act on them.
        /// </summary>
        public virtual async Task Intercept(Guid applicationId, PMProject oldProject, PMProject newProject, RequestUser user)
        {
        }
    }
}
