/*
 * Tests of the six interceptors, created and called through their interfaces as the host does,
 * with the in-memory repositories from stubs/.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.ProjectManagement.Business;
using GALREVAN.ProjectManagement.Entities;
using GALREVAN.ProjectManagement.Entities.Enums;
using Xunit;

namespace GALREVAN.ProjectManagement.BusinessPlugins.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own application id, user
    /// and empty repositories.
    /// </summary>
    public class InterceptorTests
    {
        private readonly Guid _applicationId = Guid.NewGuid();
        private readonly RequestUser _user = new RequestUser { UserId = Guid.NewGuid() };
        private readonly InMemoryTaskRepository _taskRepository = new();
        private readonly InMemoryTaskExtendPropertyRepository _taskExtendPropertyRepository = new();

        /// <summary>
        /// Writes straight into the repository without running any interceptor; the status defaults
        /// to Open.
        /// </summary>
        private PmTask Store(Guid? parentId, DateTime? toDate, PmStatusEnums status = PmStatusEnums.Open)
        {
            var task = new PmTask { Id = Guid.NewGuid(), ApplicationId = _applicationId, ParentId = parentId, ToDate = toDate, Status = status };
            _taskRepository.Tasks[task.Id] = task;
            return task;
        }

        [Fact]
        public async Task SavingParentPatchesCountOfAllAndOfClosedChildren()
        {
            // The parent gets three children: one Open with no end date, one Closed ending 1 March
            // 2027, and one Closed with no date. The fifth task is a Closed child of a second root
            // task.
            var parent = Store(null, null);
            Store(parent.Id, null);
            Store(parent.Id, new DateTime(2027, 3, 1), PmStatusEnums.Closed);
            Store(parent.Id, null, PmStatusEnums.Closed);
            Store(Store(null, null).Id, null, PmStatusEnums.Closed);
            ITaskAfterSavedInterceptor interceptor = new CountChildrenTaskAfterSavedInterceptor(_taskRepository, _taskExtendPropertyRepository);

            // The parent is passed as both the old and the new task.
            await interceptor.Intercept(_applicationId, parent, parent, _user);
            // Calling with all nulls must neither throw nor record a patch, or Assert.Single below
            // would fail.
            await interceptor.Intercept(_applicationId, null, null, null);

            var patch = Assert.Single(_taskExtendPropertyRepository.Patches).Value;
            // Counts of 3 and 2 leave out the other root's child. The dated child is counted,
            // which passes the repository's range filter only if the interceptor's date range
            // includes 1 March 2027.
            Assert.Equal((parent.Id, 3, 2), (patch.TaskId, patch.ChildrenTaskCount, patch.ChildrenTaskDone));
        }

        /// <summary>
        /// Cases: a new end after the parent's throws; ending the same day as the parent passes; no
        /// stored old task skips the check; a parent with no end date passes.
        /// </summary>
        [Theory]
        [InlineData(true, 10, 11, true)]
        [InlineData(true, 10, 10, false)]
        [InlineData(false, 10, 11, false)]
        [InlineData(true, null, 11, false)]
        public async Task EndDateIsCheckedAgainstStoredParent(bool stored, int? parentEndDay, int newEndDay, bool throws)
        {
            var parent = Store(null, parentEndDay.HasValue ? new DateTime(2027, 3, parentEndDay.Value) : null);
            // The stored child has no end date, so only the new task's date is checked.
            var child = Store(parent.Id, null);
            var newTask = new PmTask { Id = child.Id, ApplicationId = _applicationId, ParentId = parent.Id, ToDate = new DateTime(2027, 3, newEndDay) };
            ITaskBeforeSaveInterceptor interceptor = new VerifyDateTaskBeforeSaveInterceptor(_taskRepository);

            // Record.ExceptionAsync gives the thrown exception, or null if the call completes.
            var exception = await Record.ExceptionAsync(() => interceptor.Intercept(stored ? child : null, newTask));

            if (throws)
            {
                Assert.IsType<ArgumentException>(exception);
                // The message must equal the interceptor's public constant, not just be any
                // ArgumentException message.
                Assert.Equal(VerifyDateTaskBeforeSaveInterceptor.TaskToDateIsOverParentTask, exception.Message);
            }
            else
            {
                Assert.Null(exception);
            }
        }

        /// <summary>
        /// Not async and never awaits. Each hook must return a task that has already completed
        /// successfully by the time IsCompletedSuccessfully is read.
        /// </summary>
        [Fact]
        public void DoNothingHooksCompleteAtOnce()
        {
            var task = Store(null, null);
            var project = new PMProject();

            Assert.All(new[]
            {
                ((ITaskAfterSavedInterceptor)new TaskAfterSavedInterceptor()).Intercept(_applicationId, task, task, _user),
                ((ITaskAfterDeleteInterceptor)new TaskAfterDeleteInterceptor()).Intercept(_applicationId, task, _user),
                ((IProjectAfterSavedInterceptor)new ProjectAfterSavedInterceptor()).Intercept(_applicationId, null, project, _user),
                ((IProjectAfterDeleteInterceptor)new ProjectAfterDeleteInterceptor()).Intercept(_applicationId, project, _user)
            }, call => Assert.True(call.IsCompletedSuccessfully));
        }
    }
}
