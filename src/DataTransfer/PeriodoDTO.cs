/*
 * Holds a date range as an initial and a final date.
 */
using System;

namespace DataTransfer.DTO
{
    public class PeriodoDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
    }
}
