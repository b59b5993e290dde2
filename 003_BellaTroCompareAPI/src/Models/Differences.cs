/*
 * Three status enums, for VBA modules, worksheets and queries, with identical four-value sets.
 */
namespace BellaTro.Compare.API.Models;

public enum VbaModuleStatus
{
    NoChange,
    Inserted,
    Edited,
    Deleted
}

public enum WorksheetStatus
{
    NoChange,
    Inserted,
    Edited,
    Deleted
}

public enum QueryStatus
{
    NoChange,
    Inserted,
    Edited,
    Deleted
}
