#!/usr/bin/env bash
# ./run.sh test builds the library and runs its tests; ./run.sh example builds and runs the example.
# Both run under Debian's 32-bit Mono, as the code keeps pointers in 4-byte slots; it is installed first
# where it is missing (armhf beside arm64, i386 beside amd64).
set -euo pipefail
cd "$(dirname "$0")"

mono32() {
    local arch
    case "$(dpkg --print-architecture)" in
        arm64) arch=armhf ;;
        amd64) arch=i386 ;;
        *) echo "run.sh: no 32-bit Mono known beside $(dpkg --print-architecture)" >&2; return 1 ;;
    esac
    local dir=/opt/mono32-$arch
    if [ ! -x "$dir/usr/bin/mono-sgen" ] || [ ! -f /usr/lib/mono/4.5/mscorlib.dll ]; then
        # apt installs the 64-bit Mono with its class libraries but refuses the 32-bit runtime beside it,
        # so that is unpacked into a folder of its own.
        dpkg --add-architecture "$arch"
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel "libc6:$arch" \
            "libgssapi-krb5-2:$arch" "zlib1g:$arch" >/dev/null
        local tmp
        tmp=$(mktemp -d)
        (cd "$tmp" && apt-get download -qq -o APT::Sandbox::User=root "mono-runtime-sgen:$arch" "mono-runtime-common:$arch")
        for deb in "$tmp"/*.deb; do dpkg -x "$deb" "$tmp/root"; done
        sed "s#\$mono_libdir#$dir/usr/lib#g" /etc/mono/config > "$tmp/root/config"
        rm -rf "$dir" && mv "$tmp/root" "$dir" && rm -rf "$tmp"
    fi
    "$dir/usr/bin/mono-sgen" --config "$dir/config" "$@"
}

case "${1:-}" in
    test)
        dotnet build tests -c Release -nologo -v q -clp:NoSummary
        packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
        mono32 "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
            tests/bin/Release/net48/Module1.Tests.dll -parallel none ;;
    example)
        dotnet build example -c Release -nologo -v q -clp:NoSummary
        mono32 example/bin/Release/net48/Example.exe ;;
    *)
        echo "usage: ./run.sh test | ./run.sh example" >&2
        exit 2 ;;
esac
