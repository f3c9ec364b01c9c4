/*
 * Stand-in for the host application's API: the entities, enum and models that the interceptors
 * read and write, with only the members they use.
 */
using System;
using System.Collections.Generic;

namespace GALREVAN.ProjectManagement.Entities
{
    public class PmTask
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid? ParentId { get; set; }
        public DateTime? ToDate { get; set; }
        public Enums.PmStatusEnums Status { get; set; }
    }

    public class PMProject
    {
    }
}

namespace GALREVAN.ProjectManagement.Entities.Enums
{
    public enum PmStatusEnums
    {
        Open,
        Closed
    }
}

namespace GALREVAN.ProjectManagement.Models
{
    public class TaskQueryModel
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public Guid? ParentId { get; set; }
        public List<Entities.Enums.PmStatusEnums> StatusObjs { get; set; }
    }

    public class PmTaskExtendPropertyPatchRequestModel
    {
        public Guid TaskId { get; set; }
        public int ChildrenTaskCount { get; set; }
        public int ChildrenTaskDone { get; set; }
    }
}

namespace GALREVAN.Framework.ApiUtils
{
    public class RequestUser
    {
        public Guid UserId { get; set; }
    }
}
