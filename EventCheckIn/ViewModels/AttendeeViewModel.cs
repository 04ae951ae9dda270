/*
 * Holds the bindable fields of one attendee profile. The constructor fills them with fixed sample
 * values and four sample items, and nothing is read from a repository or service. Each property
 * raises change notification through SetProperty, so values set after construction reach bound
 * views.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using Microsoft.EntityFrameworkCore;

namespace EventCheckIn.ViewModels
{
    public class AttendeeViewModel : BaseViewModel
    {
        private string _name;
        private string _firstName;
        private string _secondName;
        /// <summary>
        /// Starts as the same "Not checked in" text that AttendeeProfileViewModel shows when no
        /// check-in time exists, so a view bound before any assignment still shows that text.
        /// </summary>
        private string _checkInDate = "Not checked in";
        private string _regNum;
        private string _email;
        private string _ticket;
        private string _id;
        private bool _isIdVisible;
        private List<AttendeeItemViewModel> _items;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string SecondName
        {
            get => _secondName;
            set => SetProperty(ref _secondName, value);
        }

        public string CheckInDate
        {
            get => _checkInDate;
            set => SetProperty(ref _checkInDate, value);
        }

        public string RegNum
        {
            get => _regNum;
            set => SetProperty(ref _regNum, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string Ticket
        {
            get => _ticket;
            set => SetProperty(ref _ticket, value);
        }
        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }
        /// <summary>
        /// Defaults to true. Unlike AttendeeProfileViewModel, setting it here recomputes no other
        /// visibility flag.
        /// </summary>
        private bool _isCheckIn = true;
        public bool IsCheckIn
        {
            get => _isCheckIn;
            set => SetProperty(ref _isCheckIn, value);
        }
        /// <summary>
        /// Never assigned in this class, so it stays false even though a sample Id is set.
        /// </summary>
        public bool IsIdVisible
        {
            get => _isIdVisible;
            set => SetProperty(ref _isIdVisible, value);
        }

        public List<AttendeeItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public AttendeeViewModel()
        {
            Title = "Attendee Profile";

            Name = "Jane Anderson";
            FirstName = "Jane";
            SecondName = "Anderson";
            RegNum = "R-12345-67890";
            Email = "JA@example.com";
            Ticket = "Adult";
            Id = "123456";
            // Only Title is set on each sample item, so quantities and order line fields keep
            // their defaults. The last two entries share one title, so the list contains a
            // repeated row.
            Items = new List<AttendeeItemViewModel>
            {
                new AttendeeItemViewModel()
                {
                    Title = "T-shirt (Small)"
                },
                new AttendeeItemViewModel()
                {
                    Title = "Hat (One Size)"
                },
                new AttendeeItemViewModel()
                {
                    Title = "Water Bottle (Blue)"
                },
                new AttendeeItemViewModel()
                {
                    Title = "Water Bottle (Blue)"
                }
            };
        }
    }
}
