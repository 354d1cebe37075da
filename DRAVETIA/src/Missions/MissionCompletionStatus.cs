namespace DRAVETIA.Missions {
    /// <summary>
    /// Mission completion status.
    /// </summary>
    public enum MissionCompletionStatus {
        /// <summary>
        /// UNKNOWN is the default 0 for unset or unrecognized statuses.
        /// </summary>
        UNKNOWN,
        ACTIVE,
        COMPLETED
    }
}
