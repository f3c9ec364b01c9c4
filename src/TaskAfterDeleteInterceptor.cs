/*
 * Provides a do-nothing task after-delete hook, so nothing happens here once a task is removed.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.Entities;

namespace GALREVAN.ProjectManagement.BusinessPlugins
{
    public class TaskAfterDeleteInterceptor : ITaskAfterDeleteInterceptor
    {
        /// <summary>
        /// Being virtual with an empty async body, it finishes at once and ignores every argument.
        /// </summary>
        public virtual async Task Intercept(Guid applicationId, PmTask deletedTask, RequestUser actor)
        {
        }
    }
}
