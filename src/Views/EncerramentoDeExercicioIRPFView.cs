/*
 * A modal form that shows a grid of companies and their closing state, with a year box and links
 * to close, revert or look up an entry for the selected row. Each action goes to a view model,
 * which the constructor builds with this form as its view. The Load handler wires the grid's list
 * and the bindings.
 */
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.generico;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using System;
using System.Drawing;
using System.Windows.Forms;
using static System.String;

namespace SOLLANEX.Views
{
	public partial class EncerramentoDeExercicioIRPFView : GenericFormModal, IEncerramentoDeExercicioIRPFView
	{
		readonly EncerramentoDeExercicioIRPFViewModel viewModel;

		#region contrutores

		public EncerramentoDeExercicioIRPFView()
		{
			InitializeComponent();
			// InitializeComponent must run first so the controls exist before the view model gets
			// this form.
			viewModel = new EncerramentoDeExercicioIRPFViewModel(this);
		}

		#endregion

		#region Atribuições

		public override void AtribuiDataSources()
		{
			// This replaces the designer's bindingSource, so the items in Encerramentos must
			// expose NomeDaEmpresa and Situacao for the bound columns to show.
			gridEncerramentos.DataSource = viewModel.Encerramentos;
		}

		public override void AtribuiDataBindings()
		{			
			// With OnPropertyChanged, Ano updates on every keystroke instead of only when the box
			// loses focus.
			tbAno.DataBindings.Add("Text", viewModel, "Ano", true, DataSourceUpdateMode.OnPropertyChanged);
			// The links enable and disable through the view model's flags, so no code here toggles
			// them.
			lkEncerrar.DataBindings.Add("Enabled", viewModel, "IsEncerramentoHabilitado");
			lkReverter.DataBindings.Add("Enabled", viewModel, "IsReversaoHabilitada");
		}

		#endregion

		#region Eventos


		private void encerramentoDeExercicioIRPFView_Load(object sender, EventArgs e)
		{
			AtribuiDataSources();
			AtribuiDataBindings();
			// Binding selects the first row by default; clearing it leaves no row selected until
			// the user picks one.
			gridEncerramentos.ClearSelection();
		}

		private void encerramentoDeExercicioIRPFView_Shown(object sender, EventArgs e)
		{
			gridEncerramentos.Focus();
		}
		#endregion

		private void gridEncerramentos_Enter(object sender, EventArgs e)
		{
			gridEncerramentos.DefaultCellStyle.SelectionBackColor = Color.DodgerBlue;
			gridEncerramentos.DefaultCellStyle.SelectionForeColor = Color.White;
		}

		private void gridEncerramentos_Leave(object sender, EventArgs e)
		{
			gridEncerramentos.DefaultCellStyle.SelectionBackColor = Color.GhostWhite;
			gridEncerramentos.DefaultCellStyle.SelectionForeColor = Color.Black;
		}

		private void lkEncerrar_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			viewModel.EncerraExercicio(DataGridFacilities.SelectedIndex(gridEncerramentos));
			gridEncerramentos.Focus();
		}

		private void lkReverter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			viewModel.ReverteEncerramentoDeExercicio(DataGridFacilities.SelectedIndex(gridEncerramentos));
			gridEncerramentos.Focus();
		}

		public bool EditaLancamento(LancamentoIRPFDTO lancamento, bool isModoConsulta)
		{
			using (var lancamentoView = new LancamentoIRPFView(lancamento, isModoConsulta))
			{
				lancamentoView.ShowDialog();
				// This returns true only when the dialog closed with OK, and the using block
				// disposes the dialog afterwards.
				return lancamentoView.DialogResult == DialogResult.OK;
			}
		}

		private void lkConsultarLancamento_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			viewModel.ConsultaLancamento(DataGridFacilities.SelectedIndex(gridEncerramentos));
			gridEncerramentos.Focus();
		}

		private void numericTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var txt = sender as GRBase.components.NumericTextBox;
			// A blank box becomes "0" so the Ano binding receives a number rather than an empty
			// string.
			if (txt.Text == null || IsNullOrWhiteSpace(txt.Text))
				txt.Text = @"0";
		}

		private void btOk_Click(object sender, EventArgs e)
		{
			viewModel.Atualiza();
		}
	}

}
