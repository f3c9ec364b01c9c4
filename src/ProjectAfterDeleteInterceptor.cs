/*
 * Provides a do-nothing project after-delete hook, so deleting a project triggers no further work
 * here.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.Entities;

namespace GALREVAN.ProjectManagement.BusinessPlugins
{
    public class ProjectAfterDeleteInterceptor : IProjectAfterDeleteInterceptor
    {
        /// <summary>
        /// Returns an already completed task and ignores its arguments; being virtual, a subclass
        /// can override it.
        /// </summary>
        public virtual async Task Intercept(Guid applicationId, PMProject deletedProject, RequestUser actor)
        {
        }
    }
}
