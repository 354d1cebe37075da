using System.Collections.Generic;
namespace DRAVETIA.LinkProvider {

    /// <summary>
    /// Provider.
    /// </summary>
    public enum Provider {
        /// <summary>
        /// none (0) means no attribution provider is set.
        /// </summary>
        none,
        /// <summary>
        /// Branch
        /// </summary>
        Branch,
        /// <summary>
        /// Facebook
        /// </summary>
        Facebook,
        /// <summary>
        /// Appsflyer
        /// </summary>
        AppsFlyer,

    }

    /// <summary>
    /// Interface for deep link provider.
    /// </summary>
    public interface IProvider {
        /// <summary>
        /// Init the service.
        /// </summary>
        void Init();

        /// <summary>
        /// When server link provider successfully
        /// </summary>
        /// <param name="link_id">Link identifier.</param>
        /// <param name="provider_data">Provider data.</param>
        void SendAttributionCompleted(string link_id,
            IDictionary<string, object> provider_data);

        /// <summary>
        /// When server link provider error.
        /// </summary>
        /// <param name="error">Error.</param>
        void SendAttributionError(string error);
    }
}
