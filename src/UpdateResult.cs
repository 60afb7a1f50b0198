/*
 * Lists update step outcomes: None, Fail or Success, numbered 0 to 2.
 */
namespace App.Updater
{
    public enum UpdateResult
    {
        None = 0,
        Fail = 1,
        Success = 2
    }
}
