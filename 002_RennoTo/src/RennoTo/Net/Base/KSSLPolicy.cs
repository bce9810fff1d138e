/*
 * Certificate policy that accepts a server certificate only when the reported error code is 0;
 * Load and Save do nothing.
 */
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace RennoTo.Net.Base{
	public class KSSLPolicy : ICertificatePolicy {
		public KSSLPolicy(){
		}
		public void Load() {
		}

		public void Save(int error, string thumbprint) {
		}

		public bool CheckValidationResult(ServicePoint sp, X509Certificate certificate, WebRequest request, int error) {
			return error == 0;
		}
	}
}
