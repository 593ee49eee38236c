// Stand-in for Xamarin.Essentials, the phone's own services. The served netstandard build throws
// on this machine for every call the app makes, so this assembly of the same name replaces it with
// the members the app calls. What the phone would show (SMS composer, browser, share sheet) is
// recorded and printed instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>The app's data folder: the APP_DATA_DIRECTORY setting, else a folder under temp.</summary>
        public static string AppDataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("APP_DATA_DIRECTORY");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Path.GetTempPath(), "TheInstructor");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;
        private DevicePlatform(string name) => _name = name;
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        /// <summary>What the phone answers to every permission request: Granted unless a test says otherwise.</summary>
        public static PermissionStatus Answer { get; set; } = PermissionStatus.Granted;

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(Answer);

        public abstract class BasePermission { }
        public class ContactsRead : BasePermission { }
        public class ContactsWrite : BasePermission { }
        public class Phone : BasePermission { }
        public class Sms : BasePermission { }
    }

    public static class Preferences
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static int Get(string key, int defaultValue) =>
            Values.TryGetValue(key, out var value) ? (int)value : defaultValue;

        public static void Set(string key, int value) => Values[key] = value;
    }

    /// <summary>The phone's store for secrets (the platform keystore encrypts it there); here a store in memory.</summary>
    public static class SecureStorage
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            lock (Values) return Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Values) Values[key] = value;
            return Task.CompletedTask;
        }
    }

    public class ContactPhone
    {
        public ContactPhone(string phoneNumber) => PhoneNumber = phoneNumber;
        public string PhoneNumber { get; }
    }

    public class Contact
    {
        public Contact(string displayName, params string[] phoneNumbers)
        {
            DisplayName = displayName;
            Phones = phoneNumbers.Select(x => new ContactPhone(x)).ToList();
        }

        public string DisplayName { get; set; }
        public List<ContactPhone> Phones { get; set; }
    }

    public static class Contacts
    {
        /// <summary>The phone's address book, which a test or try fills.</summary>
        public static List<Contact> AddressBook { get; } = new List<Contact>();

        public static Task<IEnumerable<Contact>> GetAllAsync() =>
            Task.FromResult<IEnumerable<Contact>>(AddressBook.ToList());

        /// <summary>The contact the user picks: the first one in the book, none when it is empty.</summary>
        public static Task<Contact> PickContactAsync() => Task.FromResult(AddressBook.FirstOrDefault());
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class SmsMessage
    {
        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients = recipients.ToList();
        }

        public string Body { get; set; }
        public List<string> Recipients { get; set; }
    }

    public static class Sms
    {
        /// <summary>Every text opened in the phone's SMS composer.</summary>
        public static List<SmsMessage> Composed { get; } = new List<SmsMessage>();

        /// <summary>The thread each composer was opened from, in the order of Composed.</summary>
        public static List<System.Threading.Thread> ComposedOn { get; } = new List<System.Threading.Thread>();

        public static Task ComposeAsync(SmsMessage message)
        {
            lock (Composed)
            {
                Composed.Add(message);
                ComposedOn.Add(System.Threading.Thread.CurrentThread);
            }
            Console.WriteLine($"[SMS to {string.Join(", ", message.Recipients)}] {message.Body}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        /// <summary>Every address the phone was asked to open.</summary>
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(Uri uri)
        {
            Opened.Add(uri);
            Console.WriteLine($"[open] {uri}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        /// <summary>Every request made of the phone's share sheet.</summary>
        public static List<ShareTextRequest> Requests { get; } = new List<ShareTextRequest>();

        public static Task RequestAsync(ShareTextRequest request)
        {
            Requests.Add(request);
            Console.WriteLine($"[share] {request.Title}: {request.Uri ?? request.Text}");
            return Task.CompletedTask;
        }
    }
}
