/*
 * Backs an edit form for a contabilista record, with each property reading and writing straight
 * through to the wrapped ContabilistaDTO and calling notify when it changes. SelecionaMunicipio
 * copies a municipality chosen through the view into the DTO. Salva runs valida, sends the DTO to
 * the IRPF web service with the session id, stores the returned Id and TimeStamp, and closes the
 * view. Errors from either action go to view.showMessage instead of propagating.
 */
using DataTransfer.DTO;
using SOLLANEX.Interfaces;
using Infra.Service;
using System;
using System.Text;

namespace SOLLANEX.ViewModels {

	public class ContabilistaViewModel : GRBase.viewModel.VmBase {

		/// <summary>
		/// The view picks municipalities, shows messages, switches cursors and closes the form.
		/// </summary>
		readonly IContabilistaView view;
		/// <summary>
		/// Edited in place, so whoever passed this DTO in sees every change, including the Id and
		/// TimeStamp set after saving.
		/// </summary>
		readonly ContabilistaDTO contabilista;

		public bool IsModoConsulta { get; }
		/// <summary>
		/// Each setter returns early when the value is unchanged, so notify runs only on a real
		/// change; string.Equals treats two nulls as equal.
		/// </summary>
		public bool Ativo { get { return contabilista.Ativo;} set { if (Ativo == value) return; contabilista.Ativo = value; notify( nameof(Ativo)); } }
		public string Nome { get { return contabilista.Nome; } set { if (string.Equals(Nome, value)) return; contabilista.Nome = value; notify(nameof(Nome)); } }
		public string Cpf { get { return contabilista.Cpf; } set { if (string.Equals(Cpf, value)) return; contabilista.Cpf = value; notify(nameof(Cpf)); } }
		public string Crc { get { return contabilista.Crc; } set { if (string.Equals(Crc, value)) return; contabilista.Crc = value; notify(nameof(Crc)); } }
		public string Cnpj { get { return contabilista.Cnpj; } set { if (string.Equals(Cnpj, value)) return; contabilista.Cnpj = value; notify(nameof(Cnpj)); } }
		public string Cep { get { return contabilista.Cep; } set { if (string.Equals(Cep, value)) return; contabilista.Cep = value; notify(nameof(Cep)); } }
		public string Logradouro { get { return contabilista.Logradouro; } set { if (string.Equals(Logradouro, value)) return; contabilista.Logradouro = value; notify(nameof(Logradouro)); } }
		public string NumeroDoImovel { get { return contabilista.NumeroDoImovel; } set { if (string.Equals(NumeroDoImovel, value)) return; contabilista.NumeroDoImovel = value; notify(nameof(NumeroDoImovel)); } }
		public string ComplementoDoEndereco { get { return contabilista.ComplementoDoEndereco; } set { if (string.Equals(ComplementoDoEndereco, value)) return; contabilista.ComplementoDoEndereco = value; notify(nameof(ComplementoDoEndereco)); } }
		public string Bairro { get { return contabilista.Bairro; } set { if (string.Equals(Bairro, value)) return; contabilista.Bairro = value; notify(nameof(Bairro)); } }
		public string Telefone { get { return contabilista.Telefone; } set { if (string.Equals(Telefone, value)) return; contabilista.Telefone = value; notify(nameof(Telefone)); } }
		public string Fax { get { return contabilista.Fax; } set { if (string.Equals(Fax, value)) return; contabilista.Fax = value; notify(nameof(Fax)); } }
		public string Email { get { return contabilista.Email; } set { if (string.Equals(Email, value)) return; contabilista.Email = value; notify(nameof(Email)); } }

		/// <summary>
		/// valida reads zero as no municipality chosen.
		/// </summary>
		public int IdMunicipio { get { return contabilista.IdMunicipio; } set { if (IdMunicipio == value) return; contabilista.IdMunicipio = value; notify(nameof(IdMunicipio)); } }
		public string NomeDoMunicipio { get { return contabilista.NomeDoMunicipio; } set { if (string.Equals(NomeDoMunicipio, value)) return; contabilista.NomeDoMunicipio = value; notify(nameof(NomeDoMunicipio)); } }
		public string SiglaDoEstado { get { return contabilista.SiglaDoEstado; } set { if (string.Equals(SiglaDoEstado, value)) return; contabilista.SiglaDoEstado = value; notify(nameof(SiglaDoEstado)); } }

		public ContabilistaViewModel(IContabilistaView view, ContabilistaDTO contabilista, bool isModoConsulta) {

			this.view = view;
			this.contabilista = contabilista;
			IsModoConsulta = isModoConsulta;
		}

		public void  SelecionaMunicipio() {

			try {
				// A null result means nothing was picked, and the DTO is left as it was.
				MunicipioDTO municipio = view.SelecionaMunicipio();
				if (municipio == null)
					return;

				// These writes go to the DTO directly rather than through the setters, so the
				// notifications below are raised by hand.
				contabilista.IdMunicipio = municipio.Id;
				contabilista.NomeDoMunicipio = municipio.Nome;
				contabilista.SiglaDoEstado = municipio.SiglaDoEstado;

				notify("NomeDoMunicipio");
				notify("SiglaDoEstado");
			}
			catch(Exception ex) {
				view.showMessage(ex);
			}
		}

		public void Salva() {

			try {

				// Runs before the service call, so an invalid record is never sent; its exception
				// jumps straight to the catch.
				valida();
				view.showWaitCursor();
				IdentificadorDTO id = 
					WebserviceClients.Services.IRPFService.
						SalvaContabilista(Facilities.classes.Login.SessionId, contabilista);

				contabilista.Id = id.Id;
				contabilista.TimeStamp = id.TimeStamp;
				// Reached only after the service call and both assignments succeed.
				view.Fecha(true);
			}
			catch(Exception exception) {
				view.showMessage(exception);
			}
			finally {
				// Runs on success and failure alike.
				view.showDefaultCursor();
			}
		}

		private void valida() {

			// Gathers every problem instead of stopping at the first, so all of them are reported
			// together.
			StringBuilder mensagem = new StringBuilder();
			if (string.IsNullOrEmpty(contabilista.Nome))
				mensagem.AppendLine("Nome não informado!");

			// An empty CPF is reported only as missing; the validator sees only non-empty values.
			bool isCpfInformado = !string.IsNullOrEmpty(contabilista.Cpf);
			if (!isCpfInformado)
				mensagem.AppendLine("CPF não informado!");

			if (isCpfInformado && !ValidadorDeCpf.Valida(contabilista.Cpf))
				mensagem.AppendLine("CPF incorreto!");

			if (string.IsNullOrEmpty(contabilista.Crc))
				mensagem.AppendLine("CRC não informado!");

			// CNPJ is optional, and only a non-empty value is checked.
			if (!string.IsNullOrEmpty(contabilista.Cnpj) && !ValidadorDeCnpj.Valida(contabilista.Cnpj))
				mensagem.AppendLine("CNPJ incorreto!");

			if (string.IsNullOrEmpty(contabilista.Logradouro))
				mensagem.AppendLine("Logradouro não informado!");
			if (string.IsNullOrEmpty(contabilista.NumeroDoImovel))
				mensagem.AppendLine("Número do imóvel não informado!");
			if (string.IsNullOrEmpty(contabilista.Bairro))
				mensagem.AppendLine("Bairro não informado!");
			if (contabilista.IdMunicipio == 0)
				mensagem.AppendLine("Município não informado!");
			if (string.IsNullOrEmpty(contabilista.Cep))
				mensagem.AppendLine("Cep não informado!");
			if (string.IsNullOrEmpty(contabilista.Telefone))
				mensagem.AppendLine("Telefone não informado!");

			bool isEmailInformado = !string.IsNullOrEmpty(contabilista.Email);
			if (!isEmailInformado)
				mensagem.AppendLine("E-mail não informado!");
			if (isEmailInformado && !ValidadorDeEmail.Valida(contabilista.Email))
				mensagem.AppendLine("E-mail inválido!");

			// Example: empty Nome and empty Email give one exception with two lines, "Nome não
			// informado!" and "E-mail não informado!", which Salva shows.
			if (mensagem.Length > 0)
				throw new Exception(mensagem.ToString());
		}

	}

}
