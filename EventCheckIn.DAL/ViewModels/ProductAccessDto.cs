/*
 * Pairs a Guid identifier with a title for one product-access entry.
 */
using System;

namespace EventCheckIn.DAL.ViewModels
{
    public class ProductAccessDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
    }
}
