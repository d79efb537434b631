/*
 * Holds ledger criteria: an account id, an income statement account text, companies, a date range
 * and whether year-end closing entries are considered.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class FiltroDoRazaoIRPFDTO
    {
        public int IdContaContabil { get; set; }
        public string ContaDoDRE { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public bool IsConsiderarEncerramentoExercicio { get; set; }
    }
}
