/*
 * Carries an agricultural year with its identifier, description and start and end dates.
 */
using System;

namespace DataTransfer.DTO
{
    public class AnoAgricolaDTO
    {
        public int Id { get; set; }
        public string Descricao { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
    }
}
